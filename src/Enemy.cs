namespace SpaceInvadersC
{
    using System;
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// One attacker; it steps sideways every second in the direction set by movingLeft.
    /// </summary>
    public class Enemy : DrawableGameComponent
    {
        protected const int ENEMYWIDTH = 50;
        protected const int ENEMYHEIGHT = 44;
        protected const int SPACEBETWEEN = 10;
        protected const int XSPEED = 10;
        protected const int YSPEED = 10;
        /// <summary>
        /// Milliseconds between steps, measured with Environment.TickCount rather than game time.
        /// </summary>
        protected const int ENEMYMOVETIME = 1000;
        protected const int ZERO = 0;
        protected const int HALF = 2;

        protected Texture2D texture;
        public Rectangle Rectangle;
        public Vector2 position;
        protected Vector2 screenSize;

        protected int enemyNumber;

        /// <summary>
        /// There are 5 lines in game
        /// </summary>
        protected int line;          

        /// <summary>
        /// Number of enemy in single line
        /// </summary>
        protected int maxEnemyNumberInLine;

        /// <summary>
        /// Last time of current movement
        /// </summary>
        protected int tickCount;

        /// <summary>
        /// Describe direction of movement for next enemy reaches border
        /// </summary>
        public bool movingLeft;

        /// <summary>
        /// Constructor for enemy unit 
        /// </summary>
        /// <param name="Game"></param>
        /// <param name="texture"></param>
        /// <param name="enemyNumber"></param>
        /// <param name="line"></param>
        /// <param name="maxEnemyNumberInLine"></param>
        public Enemy(Game Game, ref Texture2D texture, int enemyNumber, int line, int maxEnemyNumberInLine, Vector2 screenSize)
            : base(Game)
        {
            this.texture = texture;
            this.enemyNumber = enemyNumber;
            this.line = line;
            this.maxEnemyNumberInLine = maxEnemyNumberInLine;
            this.screenSize = screenSize;
            Rectangle = new Rectangle(0,0, ENEMYWIDTH, ENEMYHEIGHT);
            position = new Vector2();
            // Each attacker starts its own timer when built, so all fifty step at nearly the same
            // moment.
            tickCount = Environment.TickCount;
            movingLeft = false;
            PutInStartPosition();
        }

        /// <summary>
        /// Draw enemies in game
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch SpriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            SpriteBatch.Draw(texture, position, Color.White);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Update enemies
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            MoveEnemy();
            base.Update(gameTime);
        }

        /// <summary>
        /// Puts enemies in start position
        /// </summary>
        protected void PutInStartPosition()
        {
            // Centres the line: with 980 width, 10 per line and 60 per slot, column 0 sits at 490
            // - 300 = 190 and column 9 at 730.
            position.X = (ENEMYWIDTH + SPACEBETWEEN) * enemyNumber + (screenSize.X / HALF - (ENEMYWIDTH + SPACEBETWEEN) * (maxEnemyNumberInLine / HALF ));
            // Each line is 54 below the one above, after a 10 pixel top margin: line 0 at Y 10,
            // line 4 at Y 226.
            position.Y = (ENEMYHEIGHT + SPACEBETWEEN) * line + SPACEBETWEEN;
        }

        /// <summary>
        /// Move enemy units from side to side
        /// </summary>
        protected void MoveEnemy()
        {
            // Steps only when more than 1000 ms have gone by since the last step, so the speed is
            // 10 pixels per second whatever the frame rate.
            if (Environment.TickCount - tickCount > ENEMYMOVETIME)
            {
                if (movingLeft)
                {
                    tickCount = Environment.TickCount;
                    position.X -= XSPEED;
                }
                else
                {
                    tickCount = Environment.TickCount;
                    position.X += XSPEED;
                }
            }    
        }

        /// <summary>
        /// Returns enemy unit bounds for collision detection
        /// </summary>
        /// <returns></returns>
        public Rectangle GetBounds()
        {
            // Box for the missile test, taken from the current position.
            return new Rectangle((int)position.X, (int)position.Y, ENEMYWIDTH, ENEMYHEIGHT);
        }  
    }
}
