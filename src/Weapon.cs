/*
 * Base for the player's weapons. It holds name, icon, ammo and prices; subclasses supply Stats and
 * Attack. Use spends the player's points, on an upgrade while below level 3 and on a full refill
 * after that.
 */
using System;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    public class Weapon
    {
        public string Name;
        public string Icon;
        public int Ammo;
        public int MaxAmmo;
        public int Upgrade;
        public int Cost;
        public int UpgradeCost;

        public Weapon(string Name, string Icon, int MaxAmmo, int Cost, int UpgradeCost)
        {
            this.Name = Name;
            this.Icon = Icon;
            this.MaxAmmo = MaxAmmo;
            // Every weapon starts fully loaded at level 1.
            this.Ammo = MaxAmmo;
            this.Upgrade = 1;
            this.Cost = Cost;
            this.UpgradeCost = UpgradeCost;
        }

        public virtual String Stats()
        {
            return "";
        }

        public virtual void Attack(Engine engine, Player player, Vector3 velocity)
        {
        }
        public virtual void Use(Engine engine, Player player)
        {
            // Starting from level 1, at most two upgrades are possible. Each upgrade raises the
            // price by 350, so the Cane costs 800, then 1150.
            if (this.Upgrade < 3)
            {
                if (player.Points >= UpgradeCost)
                {
                    Upgrade++;
                    // Cane and Wind gain no ammo from upgrades; other weapons gain 4 max ammo and
                    // are refilled.
                    if (!(this is Cane || this is Wind))
                    {
                        MaxAmmo += 4;
                        Ammo = MaxAmmo;
                    }
                    player.Points -= UpgradeCost;
                    UpgradeCost += 350;
                }
            }
            else
            {
                if (player.Points >= Cost)
                {
                    // At max level, points are charged only when the weapon is not already full,
                    // so a full weapon costs nothing.
                    if (Ammo < MaxAmmo)
                    {
                        Ammo = MaxAmmo;
                        player.Points -= Cost;
                    }
                }
            }
        }
    }
}
