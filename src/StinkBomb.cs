/*
 * Each attack throws an Explosion from the player's center with the raw aim velocity, damage
 * Upgrade*3+3 and the "stinky" name, spending one ammo. Stats reports a radius of
 * (Upgrade*4+6)*12.6, for example 126 at upgrade 1.
 */
using Microsoft.Xna.Framework;
using lawnDefense;
namespace lawnDefense
{
	public class StinkBomb : Weapon
	{
		public StinkBomb() : base("Stink Bomb","weapon5",16,1500,900){}

		public override string Stats()
		{
			return "- Upgrade Level: "+Upgrade.ToString()+"\n"+
			"- Damage: "+(Upgrade*3+3)+		
			"\n- Blast Radius: "+((Upgrade*4+6)*12.6f);
		}
	
		public override void Attack(Engine engine, Player player, Vector3 velocity)
		{
			engine.sound["tosssound"].Play();
			engine.bulletList.Add(new Explosion(player.Position+player.Size/2,velocity,-0.5f,300,Upgrade*3+3,"stinky",true));
			Ammo--;
		}
	}
}
