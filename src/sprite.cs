/*
 * Holds the state of one moving on-screen object in public fields; the constructor sets energy to
 * -1 and leaves every other field at zero, false or null.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Pacific_Wings
{
    public class sprite
    {
        public float x;

        public float y;

        public float dx;

        public float dy;

        public int targetX;

        public int targetY;

        public int type;

        public int energy;

        public int height;

        public int width;

        public int points;

        public int specialShot;

        public double timer;

        public double shotTimer;

        public int frames;

        public bool invincible;

        public bool noGuns;

        public bool onGround;

        public int data;

        public double size;

        public int shotFrequency;

        public double moveTimer;

        public double counter;

        public double counterOrig;
        public int status;

        public float scale;

        public float angle;

        public double invincibleTimer;

        public double explosionTimer;

        public int layer;

        /// <summary>
        /// Every assignment except energy repeats the value a new object already has, so energy =
        /// -1 is the only value this constructor changes.
        /// </summary>
        public sprite()
        {
            x = 0;
            y = 0;
            dx = 0;
            energy = -1;
            dy = 0;
            moveTimer = 0;
            onGround = false;
            noGuns = false;
        }
    }
}
