/*
 * Store items that can be bought with player points. Use succeeds only when Points is at least
 * Cost. It subtracts the cost, hands the item's size, displacement and preview texture to the
 * interface, and then switches it to spawn mode. Once a spot is chosen, Spawn adds the matching
 * game object to engine.gameObjectList. The bombing and retro items override Use: they skip
 * placement, close the weapon menu and act at once.
 */
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    /// <summary>
    /// A store item. Use pays for it and sends the store into placement mode with the item's box
    /// and preview texture; Spawn then puts the object at the chosen spot.
    /// </summary>
    public class Unlockable
    {
        public string Name;
        public int Cost;
        /// <summary>
        /// The box size, displacement and texture are used only as spawn information for the
        /// interface.
        /// </summary>
        Vector3 SpawnSize;
        float SpawnDisplace;
        string SpawnTexture;

        public Unlockable(string Name, int Cost, Vector3 SpawnSize, float SpawnDisplace, string SpawnTexture)
        {
            this.Name = Name;
            this.Cost = Cost;
            this.SpawnSize = SpawnSize;
            this.SpawnDisplace = SpawnDisplace;
            this.SpawnTexture = SpawnTexture;
        }

        /// <summary>
        /// With too few points nothing happens: no points are taken and the mode does not change.
        /// </summary>
        public virtual void Use(Engine engine, Interface myInterface, Player player)
        {
            if (player.Points >= Cost)
            {
                player.Points -= Cost;
                // Runs before ToSpawnMode, so placement mode starts with this item's box and
                // preview.
                myInterface.SetSpawnInfo(SpawnSize, SpawnDisplace, SpawnTexture);
                myInterface.ToSpawnMode();
            }
        }
        /// <summary>
        /// Does nothing in the base class; each placeable subclass adds its own object.
        /// </summary>
        public virtual void Spawn(Engine engine, Vector3 position)
        {
        }
    }

    public class UnlockableCrate : Unlockable
    {
        /// <summary>
        /// Cost 100, with a 64x64x32 box, which matches the default block size of WorldObject.
        /// </summary>
        public UnlockableCrate() : base("Crate", 100, new Vector3(64, 64, 32), 32, "block") { }

        public override void Spawn(Engine engine, Vector3 position)
        {
            engine.gameObjectList.Add(new Crate(engine, position));
        }
    }

    public class UnlockablePit : Unlockable
    {
        /// <summary>
        /// A flat 128x128 footprint, 1 deep.
        /// </summary>
        public UnlockablePit() : base("Pit", 500, new Vector3(128, 128, 1), 1, "pit") { }

        public override void Spawn(Engine engine, Vector3 position)
        {
            engine.gameObjectList.Add(new Pit(position));
        }
    }

    public class UnlockableSquirter : Unlockable
    {
        public UnlockableSquirter() : base("Squirter", 800, new Vector3(64, 64, 1), 0, "flowers") { }

        public override void Spawn(Engine engine, Vector3 position)
        {
            engine.gameObjectList.Add(new Squirter(position));
        }
    }

    public class UnlockableSprinkler : Unlockable
    {
        public UnlockableSprinkler() : base("Sprinkler", 1000, new Vector3(64, 64, 1), 0, "flowers") { }

        public override void Spawn(Engine engine, Vector3 position)
        {
            engine.gameObjectList.Add(new Sprinkler(position));
        }
    }

    public class UnlockableHose : Unlockable
    {
        /// <summary>
        /// Sold as a garden hose, but Spawn adds a Pump.
        /// </summary>
        public UnlockableHose() : base("Garden Hose", 600, new Vector3(64, 64, 1), 1, "gradenhose") { }

        public override void Spawn(Engine engine, Vector3 position)
        {
            engine.gameObjectList.Add(new Pump(position));
        }
    }

    public class UnlockableIceMachine : Unlockable
    {
        public UnlockableIceMachine() : base("Ice Machine", 1500, new Vector3(64, 64, 1), 1, "flowers") { }

        public override void Spawn(Engine engine, Vector3 position)
        {
            engine.gameObjectList.Add(new IceMachine(position));
        }
    }

    /// <summary>
    /// An air strike: a stink bomb falls from above onto every child on the lawn.
    /// </summary>
    public class UnlockableBombing : Unlockable
    {
        /// <summary>
        /// Size zero and a null texture, because Use is overridden and never enters placement.
        /// </summary>
        public UnlockableBombing() : base("Bombing", 3000, Vector3.Zero, 0, null) { }

        public override void Use(Engine engine, Interface myInterface, Player player)
        {
            if (player.Points >= Cost)
            {
                player.Points -= Cost;
                myInterface.CloseWeaponMenu();
                // Targets only the children on the lawn at the moment of purchase. Each bomb
                // starts at Z 640 above that child's 2D centre, with -32 along Z as its second
                // vector.
                foreach (Enemy e in engine.enemyList)
                    engine.bulletList.Add(new Explosion(new Vector3(e.Position2D + e.Size2D / 2, 640), -32 * Vector3.UnitZ, -0.5f, 300, 10, "stinky", true));
            }
        }
    }

    /// <summary>
    /// Starts the player's retro rampage.
    /// </summary>
    public class UnlockableRetro : Unlockable
    {
        /// <summary>
        /// The most expensive item, costing 10000 points.
        /// </summary>
        public UnlockableRetro() : base("Retro Mode", 10000, Vector3.Zero, 0, null) { }

        public override void Use(Engine engine, Interface myInterface, Player player)
        {
            if (player.Points >= Cost)
            {
                player.Points -= Cost;
                myInterface.CloseWeaponMenu();
                player.RetroMode();
            }
        }
    }
}
