using System;
using Microsoft.Xna.Framework;

namespace lawnDefense
{
    /// <summary>
    /// A placed object with health that children can damage and the player can repair.
    /// </summary>
    public class GameObject : WorldObject
    {
        public int Health;
        public int maxHealth;

        public GameObject(Vector3 Position, Vector3 Size, string Sprite, int maxHealth)
            : base(Position, Size, Sprite)
        {
            this.maxHealth = maxHealth;
            Health = maxHealth;
        }

        public virtual void Update(Engine engine)
        {
        }
        public virtual void Damage(Engine engine, int damage)
        {
            Health = Math.Max(Health - damage, 0);
        }
        public virtual void Repair(Engine engine, int health)
        {
            Health = Math.Min(Health + health, maxHealth);
        }
    }
}
