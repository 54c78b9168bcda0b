namespace SpaceInvadersC
{
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// A shot that climbs up the screen and is removed once it reaches the top or hits an attacker.
    /// </summary>
    public class Missile : DrawableGameComponent
    {
        protected const int MISSILEWIDTH = 25;
        protected const int MISSILEHEIGHT = 54;
        protected const int XSPEED = 5;
        protected const int YSPEED = 5;
        protected const int ZERO = 0;
        protected const int HALF = 2;

        protected Texture2D texture;
        public Rectangle Rectangle;
        public Vector2 position;

        /// <summary>
        /// Inicialize missile unit 
        /// </summary>
        /// <param name="Game"></param>
        /// <param name="texture"></param>
        public Missile(Game Game, ref Texture2D texture)
            : base(Game)
        {
            this.texture = texture;
            // Only the size of this rectangle is used; collision builds its own rectangle from the
            // position.
            Rectangle = new Rectangle(0, 0, MISSILEWIDTH, MISSILEHEIGHT);
        }

        /// <summary>
        /// Update missile position
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            MoveMissile();
            base.Update(gameTime);
        }

        /// <summary>
        /// Draw missile on the game field
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch SpriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            SpriteBatch.Draw(texture, position, Color.White);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Puts missile in start position
        /// </summary>
        /// <param name="playersPosition"></param>
        /// <param name="playerWidth"></param>
        /// <param name="playerHeight"></param>
        public void PutInStartPosition(Vector2 playersPosition, int playerWidth, int playerHeight)
        {
            // Centres the 25 wide shot on the ship: 12 is about half the shot width, so with a 50
            // wide ship X becomes ship X plus 13.
            position.X = playersPosition.X + playerWidth / HALF - 12;
            // Starts with its bottom edge at the top of the ship.
            position.Y = playersPosition.Y - MISSILEHEIGHT;
        }

        /// <summary>
        /// Move missile from the bottom of the screen to the end of it
        /// </summary>
        protected void MoveMissile()
        {
            // Moves 5 pixels each update while Y is above zero, then disposes itself once Y is
            // zero or below.
            if (position.Y > 0)
            {
                position.Y -= YSPEED;
            }
            else
            {
                Dispose();
                Game.Components.Remove(this);
            }
        }

        /// <summary>
        /// Check if missile collide enemy on players position
        /// </summary>
        /// <param name="EnemyRectangle"></param>
        /// <returns></returns>
        public bool CheckCollisionWithEnemy(Rectangle EnemyRectangle)
        {
            // Built from the current position each call, since the public Rectangle field is never
            // moved.
            Rectangle myRectangle = new Rectangle((int)position.X, (int)position.Y, MISSILEWIDTH, MISSILEHEIGHT);
            return myRectangle.Intersects(EnemyRectangle);
        }
    }
}
