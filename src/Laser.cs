/*
 * A beam attack that does not use a projectile. It samples 16 points 48 pixels apart, reaching 768
 * pixels along the normalized aim from the player's 2D position. At each point it strikes and
 * damages every enemy whose box, widened by 16 on each side, contains the point, and adds two
 * spark particles. Each hit rewards 5 times a hit counter, so the third hit pays 15. An enemy
 * whose widened box spans more than one sample point is hit again at each one. One ammo is spent
 * up front, and an electric particle is added along the beam at the end.
 */
using Microsoft.Xna.Framework;
using lawnDefense;
using Microsoft.Xna.Framework.Graphics;
namespace lawnDefense
{
	public class Laser : Weapon
	{
		public Laser() : base("Super Taser","weapon7",16,1400,700){}

		public override string Stats()
		{
			return "- Upgrade Level: "+Upgrade.ToString()+"\n"+
			"- Damage: "+(Upgrade*5);
		}

		public override void Attack(Engine engine, Player player, Vector3 velocity)
		{
			Ammo--;
			velocity = new Vector3(CollisionHelper.SafeNormalize(new Vector2(velocity.X,velocity.Y)),0);
			float x = player.Position2D.X;
			float y = player.Position2D.Y;
			
			int frag = 1;
			for (int i=0;i<16;i++)
			{
				foreach (Enemy en in engine.enemyList)
					if (x > en.Position.X-16 && x < en.Position.X+en.Size.X+16
						&& y > en.Position.Y-16 && y < en.Position.Y+en.Size.Y+16)
				{
					// The knockback follows the beam at 16 plus random spread of 4, with an upward
					// Z of 4.
					Vector3 direction = velocity*16+CollisionHelper.RandomVector3()*4;
					direction.Z = 4;
					en.Strike(direction);
					en.Damage(engine,Upgrade*5);
					player.Reward(engine,5*frag,en.PositionSpriteCenter);
					frag++;
				}
				for (int ii=0;ii<2;ii++)
				{
					engine.fuzzList.Add(new SuperFuzz(200,new Vector2(x,y),new Vector2(velocity.X,velocity.Y)*2
						+CollisionHelper.RandomVector2(),Vector2.UnitY*-0.1f,(float)CollisionHelper.random.NextDouble()*0.5f+0.5f,
						(float)CollisionHelper.random.NextDouble()*3,(float)CollisionHelper.random.NextDouble()*0.05f-0.025f,
						new Vector2(8,24),Color.Lerp(Color.Yellow,Color.White,(float)CollisionHelper.random.NextDouble()),1,
						0,"spark"));
				}
				x += velocity.X*48;
				y += velocity.Y*48;
			}
			engine.sound["lazer"].Play();
			engine.fuzzList.Add(new SuperFuzz(12,player.Position2D,new Vector2(velocity.X,velocity.Y)*64,Vector2.Zero,5,0,0.2f
				,new Vector2(8,8),Color.Wheat,1,-0.06f,"elect"));
		}
	}
}
