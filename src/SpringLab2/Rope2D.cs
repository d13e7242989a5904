using System;
using Microsoft.Xna.Framework;

namespace SpringLab2
{
    /// <summary>
    /// A string between two nodes: it pulls them together once they are farther apart than its
    /// length, and never pushes them apart.
    /// </summary>
    public class Rope2D
    {
        public Ball2D Node1 { get; private set; }
        public Ball2D Node2 { get; private set; }

        // Spring strength: the pull per pixel of stretch, shared out by mass.
        private float _k;

        /// <summary>
        /// Kept as passed; the length of the string is its size, so -6 and 6 make the same string.
        /// </summary>
        public float Rest { get; private set; }

        public Rope2D(Ball2D node1, Ball2D node2, float k, float rest)
        {
            Node1 = node1;
            Node2 = node2;
            _k = k;
            Rest = rest;
        }

        /// <summary>
        /// Adds the pull to both nodes' Acceleration, which Ball2D.Update spends once per frame.
        /// The pull is k per pixel of stretch per second of 60 frames, divided by each node's mass,
        /// so the heavier node moves less.
        /// </summary>
        public void Update()
        {
            Vector2 between = Node2.CenterPosition - Node1.CenterPosition;
            float distance = between.Length();
            float stretch = distance - Math.Abs(Rest);
            if (stretch <= 0)
                return;

            Vector2 pull = between / distance * _k * stretch / 60f;
            Node1.Acceleration += pull / Node1.Mass;
            Node2.Acceleration -= pull / Node2.Mass;
        }
    }
}
