namespace SpaceInvadersC
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;


    /// <summary>
    /// The ship at the bottom, moved by the arrow keys; it also fires the shot.
    /// </summary>
    public class Player : DrawableGameComponent
    {
        protected const int PLAYERWIDTH = 50;
        protected const int PLAYERHEIGHT = 73;
        protected const int SPACEFROMBOTTOM = 10;
        protected const int XSPEED = 5;
        protected const int YSPEED = 5;
        protected const int ZERO = 0;
        protected const int HALF = 2;

        protected Texture2D texture;
        public Rectangle Rectangle;
        public Vector2 position;
        protected Vector2 screenSize;
        protected Missile Missile;
        protected Texture2D missileTexture;

        /// <summary>
        /// Keyboard state from the previous update, so a shot fires only on a fresh press of space.
        /// </summary>
        protected KeyboardState oldKeyboardState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Game"></param>
        /// <param name="texture"></param>
        public Player(Game Game, ref Texture2D texture, Vector2 screenSize, Texture2D missileTexture)
            : base(Game)
        {
            this.texture = texture;
            position = new Vector2();
            this.screenSize = screenSize;
            this.missileTexture = missileTexture;
            Rectangle = new Rectangle(0, 0, PLAYERWIDTH, PLAYERHEIGHT);
        }

        /// <summary>
        /// Update game unit 
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            MovePlayer();
            ShootMissile();
            base.Update(gameTime);
        }

        /// <summary>
        /// Draw player on the game screen
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch SpriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            SpriteBatch.Draw(texture, position, Color.White);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Put player unit on the start position - center of the bottom
        /// </summary>
        public void PutInStartPosition()
        {
            // divide by 2 to adjust players position for center
            position.X = screenSize.X / HALF - PLAYERWIDTH / HALF;
            // With a 500 high screen and a 73 high ship, Y is 500 - 73 - 10 = 417.
            position.Y = screenSize.Y - PLAYERHEIGHT - SPACEFROMBOTTOM;
        }

        /// <summary>
        /// Control player movement
        /// </summary>
        protected void MovePlayer()
        {
            // Reads the keyboard itself rather than using the state kept by the game.
            KeyboardState keyboardState = Keyboard.GetState();
            if (keyboardState.IsKeyDown(Keys.Left))
            {
                position.X -= XSPEED;
            }

            // Holding both arrows cancels out, since both moves apply.
            if (keyboardState.IsKeyDown(Keys.Right))
            {
                position.X += XSPEED;
            }

            // dont allow player to go out of the game field
            if (position.X < 0)
                position.X = 0;

            // Keeps the right edge inside: X never goes above 930 on a 980 wide screen.
            if (position.X > screenSize.X - PLAYERWIDTH)
                position.X = screenSize.X - PLAYERWIDTH;
        }

        /// <summary>
        /// Shooting missile with space button
        /// </summary>
        protected void ShootMissile()
        {
            // True while no missile is in Components; any existing missile blocks a new shot.
            bool noMissile = true;

            // dont allow player to throw two missiles
            // or missile hasn't disposed yet
            foreach (var item in Game.Components)
            {
                if (item is Missile)
                {
                    noMissile = false;
                    break;
                }
            }

            // Read once and kept as oldKeyboardState below, so the next frame can tell a new press
            // from a held key.
            KeyboardState keyState = Keyboard.GetState();
            
            // get current state of button not holding it continuously
            if (keyState.IsKeyDown(Keys.Space) && oldKeyboardState.IsKeyUp(Keys.Space) && noMissile)
            {
                Missile = new Missile(Game, ref missileTexture);
                Game.Components.Add(Missile);
                Missile.PutInStartPosition(position, PLAYERWIDTH, PLAYERHEIGHT);
            }
            // Stored every frame, even when no shot is fired, so holding space through the
            // missile's flight does not fire again once it is gone.
            oldKeyboardState = keyState;
        }
    }
}
