namespace SpaceInvadersC
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// Game object that owns the window, the textures and the shared SpriteBatch; every ship,
    /// attacker and shot is a component in Components, updated and drawn by base.Update and
    /// base.Draw.
    /// </summary>
    public class SpaceInvaders : Game
    {
        /// <summary>
        /// Const values for game rule, map size etc
        /// </summary>
        private const int ENEMYCOUNT = 10;
        private const int ENEMYLINECOUNT = 5;
        /// <summary>
        /// The back buffer is 980 by 500; screenSize copies these and all edge checks go by it.
        /// </summary>
        private const int SCREENWIDTH = 980;
        private const int SCREENHEIGHT = 500;
        private const int ZERO = 0;

        /// <summary>
        /// Graphic manager
        /// </summary>
        private GraphicsDeviceManager GraphicsDeviceManager;

        /// <summary>
        /// Textures for units in game
        /// </summary>
        private Texture2D backgroundTexture;
        private Texture2D enemyTexture;
        private Texture2D playerTexture;
        private Texture2D missileTexture;

        /// <summary>
        /// Get values for controling game window
        /// </summary>
        private Vector2 screenSize;

        /// <summary>
        /// Get keyboard state for controling user input
        /// </summary>
        private KeyboardState KeyboardState;

        /// <summary>
        /// Game units and game renderer
        /// </summary>
        private Player Player;
        private SpriteBatch SpriteBatch = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public SpaceInvaders()
        {
            // get graphics device and set callback for it
            GraphicsDeviceManager = new GraphicsDeviceManager(this);

            // preferred size for game window
            GraphicsDeviceManager.PreferredBackBufferWidth = SCREENWIDTH;
            GraphicsDeviceManager.PreferredBackBufferHeight = SCREENHEIGHT;

            // set current size of window
            screenSize = new Vector2(GraphicsDeviceManager.PreferredBackBufferWidth, GraphicsDeviceManager.PreferredBackBufferHeight);

            // Content root directory for XNA Game 
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Initialization for game
        /// </summary>
        protected override void Initialize()
        {
            // inizialize new game
            base.Initialize();
        }

        /// <summary>
        /// Load textures
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            // Registered as a service so each component can fetch the same SpriteBatch in its
            // Draw, inside the Begin and End pair opened here.
            Services.AddService(typeof(SpriteBatch), SpriteBatch);

            // load textures for units
            backgroundTexture = Content.Load<Texture2D>("Background");
            enemyTexture = Content.Load<Texture2D>("Enemy");
            playerTexture = Content.Load<Texture2D>("Player");
            missileTexture = Content.Load<Texture2D>("Missile");
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Main Update method. Handle input and windows close event
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Update(GameTime gameTime)
        {
            // Get keyboard state and controling game input
            KeyboardState = Keyboard.GetState();
            if (KeyboardState.IsKeyDown(Keys.Escape))
                this.Exit();

            // The field is built on the first Update rather than in Initialize, after LoadContent
            // has set the textures it needs.
            if (Player == null)
               Start();

            // Edge turning runs before the collision check, and both run before base.Update moves
            // the components in this frame.
            EnemyReachBorder();
            
            CheckMissileCollisionWithEnemy();

            base.Update(gameTime);
        }

        /// <summary>
        /// Main Draw method
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void Draw(GameTime gameTime)
        {
            // calling drawing in all units
            SpriteBatch.Begin();
            // Background is drawn first so the components drawn by base.Draw sit on top of it.
            SpriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, SCREENWIDTH, SCREENHEIGHT), Color.LightGray);
            // Components draw within this Begin and End pair; their own Draw methods do not call
            // Begin.
            base.Draw(gameTime);
            SpriteBatch.End();
        }

        /// <summary>
        /// Renders all units and game rules on the game field
        /// </summary>
        private void Start()
        {
            // renders player positions
            if (Player == null)
            {
                // The player texture is passed by ref but only read, so later changes to the field
                // do not reach the player.
                Player = new Player(this, ref playerTexture, screenSize, missileTexture);
                Components.Add(Player);
                Player.PutInStartPosition();
            }

            // Create lines for enemy
            for (int line = 0; line < ENEMYLINECOUNT; line++)
            {
                // Five lines of ten give fifty attackers, each told its column, line and the line
                // length for centring.
                for (int enemyNumber = 0; enemyNumber < ENEMYCOUNT; enemyNumber++)
                {
                    Components.Add(new Enemy(this, ref enemyTexture, enemyNumber, line, ENEMYCOUNT, screenSize));
                }
            }         
        }

        /// <summary>
        /// Checks if enemy reach boarder of game field
        /// </summary>
        protected void EnemyReachBorder()
        {
            // One attacker touching an edge sets the flag on all of them, so the whole block turns
            // together.
            foreach (var item in Components)
            {
                if (item is Enemy)
                {
                    Enemy enemy = (Enemy)item;
                    // Right edge: with a 50 wide sprite this fires once X reaches 930 on the 980
                    // wide screen.
                    if (enemy.position.X + enemy.Rectangle.Width >=  screenSize.X)
                    {
                        // if enemy reach screen border change direction of movement
                        foreach (var otherItem in Components)
                        {
                            if (otherItem is Enemy)
                            {
                                Enemy otherEnemy = (Enemy)otherItem;
                                // True makes every attacker step left on its next move.
                                otherEnemy.movingLeft = true;
                            }
                        }
                    }
                    else if (enemy.position.X <= 0)
                    {
                        // if enemy reach screen border change direction of movement
                        foreach (var otherItem in Components)
                        {
                            if (otherItem is Enemy)
                            {
                                Enemy otherEnemy = (Enemy)otherItem;
                                // False makes every attacker step right again.
                                otherEnemy.movingLeft = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if missile hit enemy
        /// </summary>
        protected void CheckMissileCollisionWithEnemy()
        {
            // Only the first missile found is tested; the player allows just one at a time.
            foreach (var item in Components)
            {
                if (item is Missile)
                {
                    foreach (var otherItem in Components)
                    {
                        if (otherItem is Enemy)
                        {
                            Rectangle enemyRectangle = ((Enemy)otherItem).GetBounds();

                            // destroy both missile and enemy unit
                            if (((Missile)item).CheckCollisionWithEnemy(enemyRectangle))
                            {
                                ((Enemy)otherItem).Dispose();
                                ((Missile)item).Dispose();
                                Components.Remove(otherItem);
                                Components.Remove(item);
                                // One missile destroys at most one attacker, and the loop over
                                // Components stops before it goes on after the Dispose.
                                break;
                            }
                        }
                    }
                    // Stops after the first missile whether or not it hit.
                    break;
                }
            }
        }    
    }
}
