/*
 * Pushes every enemy within radius 128+Upgrade*64 straight away from the player and costs 40
 * PoofMeter. The push is (radius-dist)/4+1; at upgrade 0, an enemy 64 away is pushed by 17, and
 * one near the edge by about 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using lawnDefense;
namespace lawnDefense
{
	public class Wind : Weapon
	{
		public Wind() : base("Farore's Wind","weapon6",1,100,400){}

		public override string Stats()
		{
			return "- Upgrade Level: "+Upgrade.ToString()+"\n"+
			"- Blast Radius: "+(128+Upgrade*64);
		}
	
		public override void Attack(Engine engine, Player player, Vector3 velocity)
		{
			// The meter only has to be non-negative, so it can end up below zero after a use; on
			// the next attempt below zero the player's weapon is switched to slot 0 instead.
			if (player.PoofMeter>=0)
			{
				engine.sound["wind"].Play();
				
				player.PoofMeter -= 40;
				float radius = 128+Upgrade*64;
				foreach (Enemy en in engine.enemyList)
				{
					float dist = (en.Position2D-player.Position2D).Length();
					if (dist < radius)
					{
						en.Strike(new Vector3((en.Position2D-player.Position2D)/dist*((radius-dist)/4+1),0));
					}
				}
				engine.fuzzList.Add(new SuperFuzz(100,player.Position2D+player.Size2D/2,Vector2.Zero,Vector2.Zero,
					radius*2/128,-0.01f,0,0.1f,new Vector2(64,64),Color.White,1,-0.01f,"poof"));
			}
			else player.MyWeapon=0;
		}
	}
}
