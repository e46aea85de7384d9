/*
 * Each attack fires one Missle from the player's center and uses one ammo. The Missle flies along
 * the aim direction, flattened to the XY plane, normalized and scaled to speed 5. Its damage is
 * Upgrade*6+2, the same formula Stats shows.
 */
using Microsoft.Xna.Framework;
using lawnDefense;
namespace lawnDefense
{
	public class Bees : Weapon
	{
		public Bees() : base("Food Cannon","weapon3",24,1400,750){}

		public override string Stats()
		{
			return "- Upgrade Level: "+Upgrade.ToString()+"\n"+
			"- Damage: "+(Upgrade*6+2);
		}
	
		public override void Attack(Engine engine, Player player, Vector3 velocity)
		{
			engine.sound["buzzsound"].Play();
			// Next(5) returns 0 to 4, so s is one of b1 through b5.
			string s = "b"+(CollisionHelper.random.Next(5)+1);
			engine.bulletList.Add(new Missle(player.Position+player.Size/2,new Vector3(CollisionHelper.SafeNormalize
				(new Vector2(velocity.X,velocity.Y)),0)*5,0,300,Upgrade*6+2,s));
			Ammo--;
		}
	}
}
