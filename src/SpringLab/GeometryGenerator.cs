/*
 * Builds spring-mass shapes as a node list and a spring list returned together in a Tuple: a
 * two-node pendulum, a rectangular grid braced with axis and diagonal springs, and a ring of nodes
 * joined to neighbours and to a centre node. Rest lengths and k are passed to each Spring2D
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace SpringLab
{
    internal static class GeometryGenerator
    {
        /// <summary>
        /// One spring joins the two nodes, using restD and k as given.
        /// </summary>
        public static Tuple<List<Node2D>, List<Spring2D>> CreatePendulum(float x1, float y1, float m1, float x2,
            float y2, float m2, float restD = -1f, float k = -3f)
        {
            var nodes = new List<Node2D>();
            var springs = new List<Spring2D>();

            Node2D node1 = new Node2D(new Vector2(x1, y1), m1);
            Node2D node2 = new Node2D(new Vector2(x2, y2), m2);

            nodes.Add(node1);
            nodes.Add(node2);

            Spring2D spring1 = new Spring2D(node1, node2, restD, k);

            springs.Add(spring1);

            return new Tuple<List<Node2D>, List<Spring2D>>(nodes, springs);
        }

        public static Tuple<List<Node2D>, List<Spring2D>> CreateMesh(float px, float py, int w, int h, float dx, float dy, float m,
            float restD1 = -1f, float restD2 = -1f, float k = -3f)
        {
            var nodes = new List<Node2D>();
            var springs = new List<Spring2D>();

            // Nodes are stored row by row, so row r, column c (0-based) is index r*w + c. The
            // first node sits at (px+dx, py+dy), not at (px, py). If w or h is 0 or less, no nodes
            // or springs are made.
            for (int i = 1; i <= h; i++)
            {
                for (int j = 1; j <= w; j++)
                {
                    Node2D node = new Node2D(new Vector2(px + j * dx, py + i * dy), m);
                    nodes.Add(node);
                }
            }

            //горизонтальные и вертикальные
            for (int i = 0; i < w - 1; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    // Here i is the column and j the row, the reverse of the vertical loop. Each
                    // row gives w-1 horizontal springs, all with restD1, so w=1 gives none.
                    Spring2D spring1 = new Spring2D(nodes[i + w * j], nodes[i + 1 + w * j], restD1, k);
                    springs.Add(spring1);
                }
            }
            // Each node is linked to the one directly below: w springs per pair of rows, (h-1)*w
            // in total.
            for (int i = 0; i < h - 1; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    Spring2D spring = new Spring2D(nodes[i * w + j], nodes[(i + 1) * w + j], restD1, k);
                    springs.Add(spring);
                }
            }

            //диагональные
            for (int i = 0; i < h - 1; i++)
            {
                for (int j = 0; j < w - 1; j++)
                {
                    // Diagonals go down-right here and down-left in the next loop, which starts at
                    // column 1 so j-1 stays in the row. Both use restD2. For w=3, h=2: 4
                    // horizontal, 3 vertical and 2+2 diagonal springs, 11 in all.
                    Spring2D spring1 = new Spring2D(nodes[j + i * w], nodes[j + (i + 1) * w + 1], restD2, k);
                    springs.Add(spring1);

                }
            }

            for (int i = 0; i < h - 1; i++)
            {
                for (int j = 1; j < w; j++)
                {
                    Spring2D spring1 = new Spring2D(nodes[j + i * w], nodes[j + (i + 1) * w - 1], restD2, k);
                    springs.Add(spring1);

                }
            }

            return new Tuple<List<Node2D>, List<Spring2D>>(nodes, springs);
        }

        public static Tuple<List<Node2D>, List<Spring2D>> CreateCircle(float cx, float cy, float r, int count, float cm, float m,
            float restD1 = -1f, float restD2 = -1f, float k = -3f)
        {
            var nodes = new List<Node2D>();
            var springs = new List<Spring2D>();

            Vector2 center = new Vector2(cx, cy);
            Node2D fixedNode = new Node2D(center, cm);

            // Rim nodes start at (cx, cy+r), since x uses sine and y cosine, and step round by
            // 2π/count.
            float deltaAngle = MathHelper.TwoPi/count;

            for (int i = 0; i < count; i++)
            {
                float angle = i*deltaAngle;
                Node2D node = new Node2D(cx+r*(float)Math.Sin(angle), cy+r*(float)Math.Cos(angle), m);
                nodes.Add(node);
            }

            for (int i = 0; i < nodes.Count - 1; i++)
            {
                Spring2D spring1 = new Spring2D(nodes[i], nodes[i + 1], restD2, k);
                springs.Add(spring1);

            }

            foreach (var node2D in nodes)
            {
                Spring2D spring1 = new Spring2D(node2D, fixedNode, restD1, k);
                springs.Add(spring1);
            }

            // The closing spring joins the last rim node to the first. Count 4 gives 3+4+1 = 8
            // springs and 5 nodes. With count 0 the rim list is empty and First() throws.
            Spring2D spring = new Spring2D(nodes.First(), nodes.Last(), restD2, k);
            springs.Add(spring);
            // The centre node is appended after all springs are built, so it sits at index count.
            nodes.Add(fixedNode);

            return new Tuple<List<Node2D>, List<Spring2D>>(nodes, springs);
        }

        
    }

}
