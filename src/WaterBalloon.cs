/*
 * Each attack throws a WaterPop from the player's center with the raw aim velocity and damage
 * Upgrade*5+6, 6 at upgrade 0, and uses one ammo.
 */
using Microsoft.Xna.Framework;
using lawnDefense;
namespace lawnDefense
{
	public class WaterBalloon : Weapon
	{
		public WaterBalloon() : base("Water Balloon","weapon1",32,1300,750){}

		public override string Stats()
		{
			return "- Upgrade Level: "+Upgrade.ToString()+"\n"+
			"- Damage: "+(Upgrade*5+6);
		}
	
		public override void Attack(Engine engine, Player player, Vector3 velocity)
		{
			engine.sound["tosssound"].Play();
			engine.bulletList.Add(new WaterPop(player.Position+player.Size/2,velocity,-0.5f,500,Upgrade*5+6,"waterballoon"));
			Ammo--;
		}
	}
}
