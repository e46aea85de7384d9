/*
 * Each attack throws a Bomb from the player's center with the raw aim velocity and spends one
 * ammo. The bomb gets damage Upgrade*5 and a count of 2+Upgrade*4, which Stats labels teeth; at
 * upgrade 2 both are 10.
 */
using Microsoft.Xna.Framework;
using lawnDefense;
namespace lawnDefense
{
	public class ToyTruck : Weapon
	{
		public ToyTruck() : base("Dentures","weapon4",24,1400,800){}

		public override string Stats()
		{
			return "- Upgrade Level: "+Upgrade.ToString()+"\n"+
			"- Damage: "+(Upgrade*5)+		
			"\n- Teeth: "+(2+Upgrade*4);
		}
	
		public override void Attack(Engine engine, Player player, Vector3 velocity)
		{
			engine.sound["tosssound"].Play();
			engine.bulletList.Add(new Bomb(player.Position+player.Size/2,velocity,-0.5f,300,Upgrade*5,2+Upgrade*4,"dentures"));
			Ammo--;
		}
	}
}
