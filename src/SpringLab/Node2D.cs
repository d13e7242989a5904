using Microsoft.Xna.Framework;

namespace SpringLab
{
    /// <summary>
    /// Класс для хранения и обработки физики вершины.
    /// </summary>
    public class Node2D
    {
        private float _mass;
        public Vector2 CenterPosition { get; set; }
        public Vector2 Acceleration { get; set; }
        public Vector2 Velocity { get; set; }

        public float Mass
        {
            get { return _mass; }
            set
            {
                // Non-positive values are ignored and the old mass is kept. The constructor
                // assigns the field directly, so this rule does not apply there.
                if (value <= 0) return;
                _mass = value;
            }
        }

        /// <summary>
        /// Создает узел.
        /// </summary>
        /// <param name="position">Координаты узла.</param>
        /// <param name="mass">Масса узла (чем больше, тем меньше влияет ускорение).</param>
        public Node2D(Vector2 position, float mass)
        {
            _mass = mass;
            CenterPosition = position;
        }

        public Node2D(float posX, float posY, float mass)
            : this(new Vector2(posX, posY), mass)
        { }

        /// <summary>
        /// Обновляет физику вершин.
        /// </summary>
        public void Update(GameTime gameTime = null)
        {
            Velocity += Acceleration;
            CenterPosition += Velocity;
            Velocity *= 0.97f;
            Acceleration *= .3f;
        }
    }
}
