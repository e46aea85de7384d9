/*
 * Runs the game as an XNA Game. Initialize sizes a fullscreen window, builds the world lists and
 * one player at the room center, and reads the level from a text file; LoadContent loads the
 * textures and sounds named in list files. Each unpaused Update first applies objects queued by
 * Create and Destroy, then updates players, camera, enemies, projectiles, game objects, fuzz and
 * the stress value that shakes the camera. Draw renders the tiled background, tiles, flat shadows,
 * depth-sorted world objects, per-player shadow textures, fuzz and the interface. Other classes
 * reach the shared lists, assets and input states through public fields.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using lawnDefense;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace lawnDefense
{
    public class Engine : Game
    {
        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        
        public List<WorldObject> staticList;
        public List<Tile> tileList;
        public List<Enemy> enemyList;
        public List<GameObject> gameObjectList;
        public List<Projectile> bulletList;
        public List<Fuzz> fuzzList;
        public List<Collectable> collectList;
        
        /// <summary>
        /// Pending additions and removals, filled by Create and Destroy and emptied at the start of
        /// the next unpaused Update by CreateAndDestroy.
        /// </summary>
        private List<Object> createMe;
        private List<Object> destroyMe;

        private Player playerFirst;
        public List<Player> playerList;
        
        public Dictionary<string, Texture2D> texture;
        public Dictionary<string, SoundEffect> sound;
        public SoundEffectInstance mainMusic;
        
        public List<string> textureNames;
        
        public SpriteFont mainFont;
        public SpriteFont bigFont;
        public SpriteFont smallFont;

        public ActionTimer actionTimer;
        
        public MouseState mouse;
        public KeyboardState keyboard;
        private MouseState mousePrev;
        private KeyboardState keyboardPrev;
        
        public Interface myInterface;
        
        /// <summary>
        /// World coordinate of the screen's top-left corner; everything drawn in the world
        /// subtracts it from its position.
        /// </summary>
        public Vector2 camera;
        
        /// <summary>
        /// Set by CheckCrates and cleared only by ResetLevel, so once set, MoveCrates runs on every
        /// unpaused frame after.
        /// </summary>
        private bool checkCrates = false;
        
        public int highScore = 0;
        
        public bool firstDeath = false;

		//weather vars
		public float stress = 0;
		/// <summary>
		/// Used in Draw as the blend factor from white toward (160,160,255) for the background
		/// tint, so 0 leaves it untinted.
		/// </summary>
		public float temperature = 0;
		
		//game status
		public int flowerHealth=0;
		public int maxFlowerHealth=0;
        public bool pause = false;
        
        //debug vars
        private TimeSpan elapsedTime = TimeSpan.Zero;
        /// <summary>
        /// Draw counts frames into frameCounter, and Update copies that count here once per second
        /// of game time.
        /// </summary>
        public int frameRate = 0;
        private int frameCounter = 0;
        
        //constants
        public int roomWidth=2048;
        public int roomHeight=2048;
        public int windowWidth=1024;
        public int windowHeight=768;

        public Engine()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
			//set it to the current resolution
			IsMouseVisible = false;
			// Backbuffer size is taken from the current display mode and the game goes fullscreen,
			// so windowWidth and windowHeight match the screen.
			windowHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
			windowWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
			graphics.PreferredBackBufferWidth = windowWidth;
			graphics.PreferredBackBufferHeight = windowHeight;
			graphics.IsFullScreen = true;
			graphics.ApplyChanges();
			
			Window.Title = "Don't Be Funky, Lets Get Lucky!";
						
			// Called with 0 only to read the stored score into highScore; because highScore starts
			// at 0, a score of 0 can never exceed it, so the file is not rewritten here.
			UpdateHighscore(0);
			
			myInterface = new Interface(this);
			actionTimer = new ActionTimer(this);
			
			staticList = new List<WorldObject>();
			enemyList = new List<Enemy>();
			bulletList = new List<Projectile>();
			playerList = new List<Player>();
			tileList = new List<Tile>();
			gameObjectList = new List<GameObject>();
			fuzzList = new List<Fuzz>();
			collectList = new List<Collectable>();
			createMe = new List<Object>();
			destroyMe = new List<Object>();
			
			// The player starts at the room center, (1024,1024,0) for a 2048 room.
			playerFirst = new Player(new Vector3(roomWidth/2,roomHeight/2,0),true);
			playerList.Add(playerFirst);
			
			mousePrev = Mouse.GetState();
            keyboardPrev = Keyboard.GetState();
            mouse = Mouse.GetState();
            keyboard = Keyboard.GetState();
            
            camera = new Vector2(roomWidth/2,roomHeight/2);
            
           	// Must come after the lists are created, because LoadLevel appends to staticList,
           	// tileList and gameObjectList.
           	LoadLevel("Content/text/sassysal.txt");
            
            base.Initialize();
        }

        protected override void LoadContent()
        {
           	spriteBatch = new SpriteBatch(GraphicsDevice);
           	
           	texture = new Dictionary<string, Texture2D>();
            textureNames = new List<string>();
           	sound = new Dictionary<string, SoundEffect>();
           	LoadTextures();
           	LoadSounds();
           	
           	mainFont = Content.Load<SpriteFont>("mainFont");
           	bigFont = Content.Load<SpriteFont>("bigFont");
           	smallFont = Content.Load<SpriteFont>("smallFont");
        }

        /// <summary>
        /// Each line of textureList.txt is a content asset name that becomes the dictionary key; a
        /// repeated line makes Dictionary.Add throw.
        /// </summary>
        private void LoadTextures() //only load the textures listed in the textureList.txt potentially might speed up load times
        {
            TextReader fin = new StreamReader("Content/text/textureList.txt");
            string fileName;
            do
            {
                fileName = fin.ReadLine();
                if (fileName != null)
                { 
                    texture.Add(fileName, Content.Load<Texture2D>(fileName));
                    textureNames.Add(fileName);
                }
            }
            while (fileName != null);
            fin.Close();
        }
        
        /// <summary>
        /// Names are loaded from the sound subfolder but keyed by the bare name, which is how
        /// callers such as engine.sound["lazer"] look them up.
        /// </summary>
        private void LoadSounds() //load the sounds that are referenced in soundList.txt, looks for .wav files
        {
            TextReader fin = new StreamReader("Content/text/soundList.txt");
            string fileName;
            do
            {
                fileName = fin.ReadLine();
                if (fileName != null)
                {
                    //mind the wave file format
                    //-Positive Orientation
                    //-Positive Sample Rate
                    //-Bit Depth: 8-bit or 16-bit
                    //-Channels: mono or stereo
                    sound.Add(fileName, Content.Load<SoundEffect>("sound/"+fileName));
                }
            }
            while (fileName != null);
            fin.Close();
        }
  
        protected override void UnloadContent()
        {
            //nothing to unload !!!
        }

        protected override void Update(GameTime gameTime)
        {
            mouse = Mouse.GetState();
            keyboard = Keyboard.GetState();
            
            // Escape acts on release: it was down last frame and is up now. The Exit overlay wraps
            // the current overlay and is not stacked twice. This check runs even while paused.
            if ((keyboardPrev.IsKeyDown(Keys.Escape) && keyboard.IsKeyUp(Keys.Escape)) && !(myInterface.overlay is Exit))
        		myInterface.overlay = new Exit(this,myInterface.overlay);
            
            elapsedTime += gameTime.ElapsedGameTime;
            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }

            // While paused, only the interface below updates and the whole world stays frozen.
            if (!pause)
            {
                CreateAndDestroy();
                foreach (Player pl in playerList)
                    pl.Update(this,keyboard,keyboardPrev,mouse,mousePrev);
                //update camera
                Vector2 cameraMove = Vector2.Zero;
                if (playerList.Count==1)
                {
                	// Single-player target is player center plus mouse minus window size. Example:
                	// center (1024,1024), mouse at (512,384) on a 1024x768 window gives (512,640),
                	// which puts the player at the screen center; moving the mouse pans the view.
                	cameraMove = new Vector2(playerFirst.Position.X,playerFirst.Position.Y)+new Vector2(playerFirst.Size.X,playerFirst.Size.Y)/2
						+new Vector2(mouse.X,mouse.Y)-new Vector2(windowWidth,windowHeight);
				}
				else
				{
					// The sum of player centers is halved, so with two players the target puts
					// their midpoint at screen center; every player uses the first player's size
					// for the offset.
					foreach (Player pl in playerList)
						cameraMove += new Vector2(pl.Position.X,pl.Position.Y)+new Vector2(playerFirst.Size.X,playerFirst.Size.Y)/2;
					cameraMove = cameraMove/2-new Vector2(windowWidth,windowHeight)/2;
				}
				// The camera closes 1/16 of the remaining gap each frame, easing toward the target
				// rather than snapping to it.
				camera += (cameraMove-camera)/16;
				// Clamps the view to the room. If the window is larger than the room, the upper
				// bound is negative and wins.
				camera.X = Math.Min(Math.Max(0,camera.X),roomWidth-windowWidth);
				camera.Y = Math.Min(Math.Max(0,camera.Y),roomHeight-windowHeight);
                
                foreach (Enemy en in enemyList)
                    en.Update(this);
                foreach (Projectile bu in bulletList)
                    bu.Update(this);
                flowerHealth = 0;
                maxFlowerHealth = 0;
                foreach (GameObject go in gameObjectList)
                	go.Update(this);
                for (int i=0;i<fuzzList.Count;i++)
                {
                	fuzzList[i].Update();
                	if (!fuzzList[i].Alive())
                		fuzzList.RemoveAt(i);
                }
                
                //update stress
                stress += (new Vector2(mouse.X,mouse.Y)-new Vector2(mousePrev.X,mousePrev.Y)).Length()/(windowWidth*2);
                stress -= 0.05f*(stress/4f);
                if (stress < 0)
					stress = 0;
				// The random shake is added after the clamp, so it can move the camera slightly
				// past the room edges.
				camera += CollisionHelper.RandomVector2()*stress*8;
				actionTimer.Update();
            }
            myInterface.Update(keyboard,keyboardPrev,mouse,mousePrev);
            
            // Previous states are stored only after every consumer has seen both, which keeps
            // press and release edge checks working.
            mousePrev = mouse;
            keyboardPrev = keyboard;
            
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            frameCounter++;
            // The value is 4 to the power of minus stress: 1 (opaque background) at stress 0, 0.25
            // at stress 1.
            float shake = (float)Math.Pow(4,-stress);
			// LinearWrap lets the tile texture repeat across the room-sized source rectangle, so
			// one draw covers the whole floor.
			spriteBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied,SamplerState.LinearWrap,null,null);
            spriteBatch.Draw(texture["tile"],-camera,new Rectangle(0,0,roomWidth,roomHeight),
				new Color(Color.Lerp(Color.White,new Color(160,160,255),temperature),shake));
			spriteBatch.End();
			
            spriteBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
            foreach (Tile ti in tileList)
            	spriteBatch.Draw(texture[ti.SpriteName],ti.Position-camera,Color.White);
            //draw creature shadows
            foreach (Projectile bu in bulletList)
				spriteBatch.Draw(texture[bu.Sprite],bu.Position2D-camera-new Vector2(16,16),new Color(0,0,0,0.25f));
			foreach (Enemy en in enemyList)
				spriteBatch.Draw(texture["circle"],en.Position2D-camera,new Color(0,0,0,0.25f));
			foreach (Collectable en in collectList)
				spriteBatch.Draw(texture["circle"],en.Position2D-camera-Vector2.UnitX*8,new Color(0,0,0,0.25f));
				
			//DRAW ORDER!!!
            List<Object> drawOrder = new List <Object>();
            drawOrder.AddRange(staticList.Cast<Object>());
            drawOrder.AddRange(playerList.Cast<Object>());
            drawOrder.AddRange(enemyList.Cast<Object>());
            drawOrder.AddRange(bulletList.Cast<Object>());
            drawOrder.AddRange(gameObjectList.Cast<Object>());
            drawOrder.AddRange(collectList.Cast<Object>());
            drawOrder.Sort(new DrawOrder());
            foreach (WorldObject wo in drawOrder)
            	wo.Draw(this);
            //draw players shadows
            List<Texture2D> shadows = new List<Texture2D>();
            foreach (Player p in playerList)
            	if (p.State != "retro")
            	{
					// A new shadow texture is made every frame for each player, and freed once the
					// batch has drawn it.
					Texture2D shadow = ShadowHelper.CreateShadowTexture(graphics.GraphicsDevice,texture["circle"],p,staticList);
					shadows.Add(shadow);
					spriteBatch.Draw(shadow,new Vector2(p.Position.X,p.Position.Y-p.Position.Z)-camera,new Color(0,0,0,0.25f));
				}
			foreach (Fuzz fu in fuzzList)
				fu.Draw(this);
            myInterface.Draw();
            spriteBatch.End();
            // Shadows are disposed only after End, because a Deferred batch submits its draws at
            // End and still refers to the textures until then.
            foreach (Texture2D shadow in shadows)
            	shadow.Dispose();
            
            base.Draw(gameTime);
        }
        
        /// <summary>
        /// Rebuilds the same world state as Initialize and reloads the level. It also zeroes the
        /// interface counters, sets firstDeath and resets temperature; highScore, stress and pause
        /// are kept.
        /// </summary>
        public void ResetLevel()
        {
			myInterface.showPoints = 0;
			myInterface.showScore = 0;
			
       		firstDeath = true;
        
			actionTimer = new ActionTimer(this);
			staticList = new List<WorldObject>();
			enemyList = new List<Enemy>();
			bulletList = new List<Projectile>();
			playerList = new List<Player>();
			
			tileList = new List<Tile>();
			gameObjectList = new List<GameObject>();
			fuzzList = new List<Fuzz>();
			collectList = new List<Collectable>();
			
			createMe = new List<Object>();
			destroyMe = new List<Object>();
			checkCrates = false;

			playerFirst = new Player(new Vector3(roomWidth/2,roomHeight/2,0),true);
			playerList.Add(playerFirst);
			LoadLevel("Content/text/sassysal.txt");
			temperature = 0;
        }
        
        /// <summary>
        /// Writes the format LoadLevel reads: seven lines per static object, then "tiles" and three
        /// lines per tile, then "flowers" and two lines per FlowerPatch. Other game objects are not
        /// saved.
        /// </summary>
        public void SaveLevel(string fileName)
        {
        	TextWriter fout = new StreamWriter(fileName);
        	
        	foreach (WorldObject go in staticList)
        	{
        		fout.WriteLine(go.Position.X);
        		fout.WriteLine(go.Position.Y);
        		fout.WriteLine(go.Position.Z);
        		fout.WriteLine(go.Size.X);
        		fout.WriteLine(go.Size.Y);
        		fout.WriteLine(go.Size.Z);
        		fout.WriteLine(go.Sprite);
        	}
        	fout.WriteLine("tiles");
        	foreach (Tile t in tileList)
        	{
        		fout.WriteLine(t.Position.X);
        		fout.WriteLine(t.Position.Y);
        		fout.WriteLine(t.SpriteName);
        	}
        	fout.WriteLine("flowers");
        	foreach (GameObject g in gameObjectList)
        	{
        		if (g is FlowerPatch)
        		{
        			fout.WriteLine(g.Position.X);
        			fout.WriteLine(g.Position.Y);
        		}
        	}
        	fout.Close();
        }
        
         /// <summary>
         /// Appends to the current lists without clearing them. If the tiles or flowers marker is
         /// missing, ReadLine eventually returns null and float.Parse throws.
         /// </summary>
         public void LoadLevel(string fileName)
        {
        	TextReader fin = new StreamReader(fileName);
        	
        	string s;
        	do
        	{
        		s = fin.ReadLine();
        		if (s=="tiles")
        			break;
				Vector3 a = new Vector3(float.Parse(s),float.Parse(fin.ReadLine()),float.Parse(fin.ReadLine()));
				Vector3 b = new Vector3(float.Parse(fin.ReadLine()),float.Parse(fin.ReadLine()),float.Parse(fin.ReadLine()));
        		WorldObject cube = new WorldObject(a,b,fin.ReadLine());
        		staticList.Add(cube);
	        }while (s!="tiles");
			
			// Tile lines are X, Y and sprite name, repeated until the flowers marker.
			do
			{
				s = fin.ReadLine();
        		if (s=="flowers")
        			break;
				Vector2 position = new Vector2(float.Parse(s),float.Parse(fin.ReadLine()));
        		tileList.Add(new Tile(position,fin.ReadLine()));
        	}while (s!="flowers");
        	//read in the things one float at a time and save to the correct value
			do
			{
				s = fin.ReadLine();
				if (s!=null)
				{
					Vector3 position = new Vector3(float.Parse(s),float.Parse(fin.ReadLine()),0);
					gameObjectList.Add(new FlowerPatch(position));
				}
			}while (s!=null);
        	
        	fin.Close();
        }

        /// <summary>
        /// highScore becomes the larger of its current value and the first line of high.txt. The
        /// file is rewritten only when score beats that; for example, stored 500 and score 700
        /// gives 700 in memory and on disk. A missing file or a non-integer line throws.
        /// </summary>
        public void UpdateHighscore(int score)
        {
            TextReader fin = new StreamReader("Content/text/high.txt");
            int temp = int.Parse(fin.ReadLine());
            fin.Close();
            if (highScore < temp)
                highScore = temp;
            if (score > highScore)
            {
                highScore = score;
                TextWriter fout = new StreamWriter("Content/text/high.txt");
                fout.WriteLine(score.ToString());
                fout.Close();
            }
        }
        
        /// <summary>
        /// Queued until the next unpaused Update, so callers iterating a world list do not change
        /// it mid-loop.
        /// </summary>
        public void Create(Object thing)
        {
        	createMe.Add(thing);
        }
        
        public void Destroy(Object thing)
        {
        	destroyMe.Add(thing);
        }
        
        private void CreateAndDestroy()
        {
        	// Only Projectile items are added to a list; any other queued type is dropped from the
        	// queue.
        	while (createMe.Count != 0)
        	{
        		if (createMe[0] is Projectile)
        			bulletList.Add(((Projectile)createMe[0]));
        		createMe.RemoveAt(0);
        	}
        	// Specific types are tested before WorldObject, so an item is removed only from the
        	// first matching list; removing an item that is absent has no effect.
        	while (destroyMe.Count != 0)
        	{
        		if (destroyMe[0] is Projectile)
        			bulletList.Remove((Projectile)destroyMe[0]);
        		else if (destroyMe[0] is Enemy)
        			enemyList.Remove((Enemy)destroyMe[0]);
        		else if (destroyMe[0] is GameObject)
        			gameObjectList.Remove((GameObject)destroyMe[0]);
        		else if (destroyMe[0] is Collectable)
        			collectList.Remove((Collectable)destroyMe[0]);
        		else if (destroyMe[0] is WorldObject)
        			staticList.Remove((WorldObject)destroyMe[0]);
        		destroyMe.RemoveAt(0);
        	}
        	if (checkCrates)
        		MoveCrates();
        }
        
        /// <summary>
        /// Only raises the flag; the crates actually move in the next CreateAndDestroy.
        /// </summary>
        public void CheckCrates()
        {
        	checkCrates = true;
        }
        
        public void MoveCrates()
        {
       		// Crates are placed in ZOrderGameObject order. Each crate's Solid gets the first value
       		// CarefulMaxMinZ returns for the 0 to 640 range against staticList, and the crate
       		// itself sits 4 below that.
       		gameObjectList.Sort(new ZOrderGameObject());
       		foreach (GameObject go in gameObjectList)
       		{
       			if (go is Crate)
       			{
					float[] newZ = CollisionHelper.CarefulMaxMinZ(0,640,((Crate)go).Solid,staticList);
					((Crate)go).Position.Z = newZ[0]-4;
					((Crate)go).Solid.Position.Z = newZ[0];
				}
       		}
        }
    }
}
