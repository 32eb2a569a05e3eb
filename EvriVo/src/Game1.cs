/*
 * Sets up a game that runs in a fixed 800 by 480 window, loads every texture, sound effect and
 * font it uses, and reads JSON configuration files from disk. Everything is gathered into one
 * EvriVoOptions object, which is handed to EvriVo_Manager; each frame's update and drawing are
 * then delegated to that manager. The order of calls matters: Initialize creates the empty options
 * object, base.Initialize triggers LoadContent, and LoadContent fills the options and builds the
 * manager last. Update and Draw both dereference the manager, so they rely on LoadContent having
 * completed first.
 */
using System.IO;
using System.Collections.Generic;
using Daedalus.Main;
using EvriVo.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;

namespace EvriVo
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Created in the constructor so the game has a device manager before Initialize runs. The
        /// back-buffer size set on it in Initialize only takes effect once ApplyChanges is called
        /// there.
        /// </summary>
        GraphicsDeviceManager graphics;
	    /// <summary>
	    /// Created once in LoadContent and reused every frame by Draw.
	    /// </summary>
	    SpriteBatch spriteBatch;

        /// <summary>
        /// These hold the desktop display mode size read in Initialize. The window itself is fixed
        /// at 800 by 480 whatever these values are.
        /// </summary>
        private int _screenWidth;
        private int _screenHeight;

        /// <summary>
        /// Created with empty collections in Initialize and filled in LoadContent. It is then
        /// passed whole to the manager's constructor.
        /// </summary>
        private EvriVoOptions _options = null;
        /// <summary>
        /// Stays null until the last line of LoadContent. Update and Draw call into it without a
        /// null check.
        /// </summary>
        private EvriVo_Manager _manager = null;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Every asset path passed to Content.Load below is relative to this folder and is
            // written without a file extension.
            Content.RootDirectory = "Content";
        }
        protected override void Initialize()
        {
            // These read the current mode of the default adapter, which is the desktop resolution
            // rather than the game window size.
            _screenWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            _screenHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            // These are only requests; nothing changes until ApplyChanges runs below.
            graphics.PreferredBackBufferHeight = 480;
            graphics.PreferredBackBufferWidth = 800;

            graphics.ApplyChanges();

            //FINAL step to make the mouse visible
            IsMouseVisible = true;

            //Fun the game
            _options = new EvriVoOptions
            {
                Textures = new List<Texture2D>(),
                SoundEffects = new List<SoundEffect>(),
                SpriteFonts = new Dictionary<string, SpriteFont>(),
                GraphicsDevice = GraphicsDevice
            };

            // base.Initialize calls LoadContent, which writes into _options. The object
            // initializer above must therefore run before this call, or LoadContent would hit a
            // null reference.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //Based on the screen width and height we need to determine how to create the game
            _options.WindowHeight = 480;
            // This repeats the 800 by 480 back-buffer size requested in Initialize. Changing the
            // window size means editing both places.
            _options.WindowWidth = 800;
            _options.Fullscreen = false;
            // This is the same device already stored in Initialize. Assigning it again here is
            // harmless.
            _options.GraphicsDevice = GraphicsDevice;
            _options.GraphicsDeviceManager = graphics;

            //Load the assets we need for the game (font and sprite)
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\DALVIVAN_Logo"));
            // Each Add appends to the list, so a texture's index is fixed by the order of these
            // calls. The logo is index 0, this background is 1 and the home screen background is
            // 2. Inserting or removing a line shifts every later index.
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\background"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\home_screen_background"));

            // Buttons are loaded in pairs, with the normal image followed by the pressed image.
            // Pause is at 3 and 4, play at 5 and 6, shuffle at 7 and 8, and the two infinity
            // images at 9 and 10.
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\pause_btn"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\pause_btn_press"));

            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\play_btn"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\play_btn_press"));

            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\shuffle_btn"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\shuffle_btn_press"));

            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\infinity"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Buttons\infinity2"));

            //Tiles
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face01a"));
            // The tile faces follow the rule "index = face number + 10". Face01a sits at 11, this
            // Face02a at 12, and Face48a at 58.
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face02a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face03a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face04a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face05a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face06a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face07a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face08a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face09a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face10a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face11a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face12a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face13a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face14a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face15a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face16a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face17a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face18a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face19a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face20a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face21a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face22a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face23a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face24a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face25a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face26a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face27a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face28a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face29a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face30a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face31a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face32a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face33a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face34a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face35a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face36a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face37a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face38a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face39a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face40a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face41a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face42a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face43a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face44a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face45a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face46a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face47a"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Tiles\Face48a"));

            //Suprise Tiles
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face01ab"));
            // The surprise faces follow the rule "index = face number + 58". Face01ab sits at 59,
            // this Face02ab at 60, and Face48ab at 106.
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face02ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face03ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face04ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face05ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face06ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face07ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face08ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face09ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face10ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face11ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face12ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face13ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face14ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face15ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face16ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face17ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face18ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face19ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face20ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face21ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face22ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face23ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face24ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face25ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face26ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face27ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face28ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face29ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face30ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face31ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face32ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face33ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face34ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face35ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face36ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face37ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face38ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face39ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face40ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face41ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face42ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face43ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face44ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face45ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face46ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face47ab"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\SupriseTiles\Face48ab"));

            // These six textures take indices 107 to 112, ending with Poof, which gives 113
            // textures in all. The names contain spaces, so they must match the content names
            // exactly.
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Bottom Bar Design"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Left Bar Design"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Menu Background Bottom"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Menu Background Middle"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Menu Background Top"));
            _options.Textures.Add(Content.Load<Texture2D>(@"Textures\Poof"));

            //Load SFX
            //WIN
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\win\129360__soundmaker1__yeah-vocal"));
            // Sound effects use a separate list with its own numbering. The five win sounds, this
            // line and the one above included, fill indices 0 to 4.
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\win\196571__soundmaker2__yeeeeeaaaahh-yeah"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\win\242656__soundmaker3__wooh"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\win\320739__soundmaker4__yeah"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\win\343892__soundmaker3__aw-yeeeeeeeah"));

            //FACE
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face01"));
            // The face sounds follow the rule "index = face number + 4". face01 is 5, this face02
            // is 6, and face48 is 52, which is why the intro sound that follows lands at 53.
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face02"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face03"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face04"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face05"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face06"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face07"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face08"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face09"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face10"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face11"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face12"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face13"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face14"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face15"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face16"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face17"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face18"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face19"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face20"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face21"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face22"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face23"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face24"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face25"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face26"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face27"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face28"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face29"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face30"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face31"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face32"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face33"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face34"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face35"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face36"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face37"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face38"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face39"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face40"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face41"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face42"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face43"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face44"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face45"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face46"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face47"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\face\face48"));

            // FFVIntro is 53, DALVIVANIntro 54 and Timer 55.
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\FFVIntro"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\DALVIVANIntro"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\Timer"));

            //LOSE
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\lose\lose1"));
            // The four lose sounds occupy indices 56 to 59, straight after Timer at 55.
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\lose\lose2"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\lose\lose3"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\lose\lose4"));

            //POP
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop1"));
            // The seven pop sounds occupy 60 to 66, which brings the total to 67 sound effects.
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop2"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop3"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop4"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop5"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop6"));
            _options.SoundEffects.Add(Content.Load<SoundEffect>(@"sfx\pops\pop7"));

            //Load the sprite font
            _options.SpriteFonts.Add("Font1", Content.Load<SpriteFont>(@"Fonts\Font1"));

            //Create the files for the json configs for the gameobjects to save lines - have daedalus read those into one configuration for you
            _options.GameObjects = File.ReadAllText("GameObjects.json");
            // These paths are resolved against the process's current working directory, not
            // against the Content folder. If a file is missing, File.ReadAllText throws, and
            // startup stops before the manager exists. The game object texts are stored as raw
            // JSON strings and are not parsed here.
            _options.GameObjectConfigs = File.ReadAllText("GameObjectConfigs.json");
            string levelJSON = File.ReadAllText("levels.json");
            // Newtonsoft maps JSON properties onto LevelOptions members by name, ignoring case by
            // default. The whole level list is parsed up front, before the manager is built.
            _options.Levels = JsonConvert.DeserializeObject<LevelOptions[]>(levelJSON);

            //Start the engine
            _options.FileSystem = new FileSystemLayer();
            _options.SaveManager = new SaveManager();

            // The manager is built last, so its constructor receives options that already hold
            // every asset, config string and level.
            _manager = new EvriVo_Manager(_options);
        }

        /// <summary>
        /// Nothing is released here. Assets loaded through Content remain owned by the
        /// ContentManager.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Pressing Back on the first gamepad or Escape on the keyboard requests shutdown. Exit
            // does not return from this method, so the manager still gets its update for this
            // frame.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();
            // All game logic runs inside the manager, which receives the frame's timing so it can
            // measure elapsed time.
            _manager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The screen is cleared to white every frame before any sprite is queued.
            GraphicsDevice.Clear(Color.White);
            // Without a camera, the batch is begun with a null blend state, which means the
            // default alpha blending and no transform. With a camera, its matrix is applied to
            // every sprite drawn in this batch. Both branches use FrontToBack sorting, so draw
            // order follows each sprite's layerDepth rather than call order.
            if (_manager.Camera == null)
                spriteBatch.Begin(SpriteSortMode.FrontToBack, null);
            else
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, _manager.Camera.GetTransformation(GraphicsDevice));

            // The manager queues its sprites into the batch that is already open here. Calling
            // Begin on this batch again before End would throw.
            _manager.Draw(gameTime, spriteBatch);
            // End sorts the queued sprites by depth and sends them to the graphics device.
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
