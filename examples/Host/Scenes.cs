/*
 * Registers five scene names, each with a callback that builds its objects from the Prefabs
 * fields, so Prefabs.Create has to run first. The main menu gets its buttons, info panels,
 * settings and event system. Both lobbies share Sounds and Canvas and differ only in the game
 * manager they add and the versus extras. Both level scenes share BuildLevel and differ only in
 * the number of enemies. The lobby canvas keeps slots, HUD panels and in-game panels that the
 * level scenes do not rebuild. Stocks sets both the versus manager's starting stocks and the
 * number of stock icons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>Builds each scene the scripts load, with the names, tags and values they read.</summary>
    public static class Scenes
    {
        /// <summary>
        /// The scripts load scenes by these strings, so the values, including Bootstrap for the
        /// arcade lobby, have to stay as they are.
        /// </summary>
        public const string MainMenu = "MainMenu", ArcadeLobby = "Bootstrap", VersusLobby = "Lobby_PVP";
        public const string Level = "Level", Arena = "Arena";

        public const int Stocks = 3;
        /// <summary>
        /// One mixer is shared by every load of the main menu.
        /// </summary>
        public static readonly AudioMixer Mixer = new AudioMixer { name = "Master" };

        public static void Register()
        {
            SceneManager.Register(MainMenu, BuildMainMenu);
            SceneManager.Register(ArcadeLobby, () => BuildLobby(false));
            SceneManager.Register(VersusLobby, () => BuildLobby(true));
            SceneManager.Register(Level, () => BuildLevel(false));
            SceneManager.Register(Arena, () => BuildLevel(true));
        }

        static void BuildMainMenu()
        {
            var canvas = Make("Canvas").transform;
            canvas.gameObject.AddComponent<MainMenu>();
            var menu = Make("Menu", canvas).transform;
            Text(menu, "Title", "Main menu");
            // The arcade button's text object is the one selected at the start.
            var arcade = Text(menu, "ArcadeButton", "Arcade").gameObject;
            Text(menu, "DeathmatchButton", "Deathmatch");
            Text(menu, "QuitButton", "Quit");
            // Both info texts start inactive. SelectOnInput gets them as its arcade and deathmatch
            // panels.
            var arcadeInfo = Text(canvas, "ArcadeInfo", "Fight the robots together, room after room", false).gameObject;
            var deathmatchInfo = Text(canvas, "DeathmatchInfo", "Fight each other on time or on stocks", false).gameObject;

            var settings = Make("Settings", canvas).transform;
            var menuSettings = settings.gameObject.AddComponent<MenuSettings>();
            menuSettings.audioMixer = Mixer;
            var dropdown = Make("Resolution", settings).AddComponent<Dropdown>();
            // The dropdown shows its caption through a child Text named Label.
            dropdown.captionText = Make("Label", dropdown.transform).AddComponent<Text>();
            menuSettings.resolutionDropdown = dropdown;

            var events = Make("EventSystem");
            var eventSystem = events.AddComponent<EventSystem>();
            var select = events.AddComponent<SelectOnInput>();
            select.eventSystem = eventSystem;
            select.selectedObject = arcade;
            select.arcadePanel = arcadeInfo;
            select.deathmatchPanel = deathmatchInfo;
        }

        static void BuildLobby(bool versus)
        {
            Sounds();
            Make("ScoreManager").AddComponent<ScoreManager>();
            Make("ParticleEffectsManager").AddComponent<ParticleEffectsManager>().particleSystems = Prefabs.Particles;

            // The UI manager starts first: the game manager's Start already shows the rules on it.
            Timer timer = Canvas(versus);
            // The cast to the base type gives the conditional one type, so the arcade and versus
            // managers can share the setup below.
            GameManager manager = versus
                ? (GameManager)Make("GameManager").AddComponent<GameManager_PVP>()
                : Make("GameManager").AddComponent<GameManager_Arcade>();
            // The order is lobby, level, main menu. For versus this gives Lobby_PVP, Arena,
            // MainMenu.
            manager.SceneNames = new List<string> { versus ? VersusLobby : ArcadeLobby, versus ? Arena : Level, MainMenu };
            manager.playerPrefab = Prefabs.Players;
            manager.players = new List<GameObject>();
            manager.activePlayers = new List<GameObject>();
            // Index 5 is the effect object named EnemySpawn.
            manager.spawnEffect = Prefabs.Particles[5];
            if (manager is GameManager_PVP pvp)
            {
                pvp.timer = timer;
                // Versus starts each player with 3 stocks, matching the icons that Canvas makes.
                pvp.setStocks = Stocks;
            }

            Make("PlayerToControllerAssigner").AddComponent<PlayerToControllerAssigner>();
        }

        static void Sounds()
        {
            var go = Make("SoundManager");
            var sound = go.AddComponent<SoundManager>();
            sound.audioObjectPrefab = Prefabs.AudioObject;
            // This local helper wraps one cached clip in a one-element array for the fields that
            // expect arrays.
            AudioClip[] Clips(string name, float seconds = 1f) { return new[] { Clip(name, seconds) }; }
            sound.rifle = Clips("Rifle", 0.3f); sound.minigun = Clips("Minigun", 0.2f);
            sound.minigunFireUp = Clips("MinigunFireUp"); sound.minigunFireDown = Clips("MinigunFireDown");
            sound.shotgun = Clips("Shotgun", 0.5f); sound.grenadeLaucher = Clips("GrenadeLauncher", 0.5f);
            sound.railgun = Clips("Railgun"); sound.plasmaGun = Clips("PlasmaGun", 0.5f); sound.waterGun = Clips("WaterGun");
            sound.ReloadSound = Clips("Reload");
            sound.plasmaBallBounceSounds = Clips("PlasmaBallBounce", 0.3f); sound.plasmaBallHitSounds = Clips("PlasmaBallHit", 0.3f);
            sound.plasmaBallExplosionSounds = Clips("PlasmaBallExplosion");
            sound.bulletWallImpactSounds = Clips("BulletWallImpact", 0.2f); sound.bulletRobotImpactSounds = Clips("BulletRobotImpact", 0.2f);
            sound.pickupHealth = Clips("PickupHealth"); sound.pickupWeapon = Clips("PickupWeapon"); sound.pickupUltimate = Clips("PickupUltimate");
            sound.freezeAuraHit = Clips("FreezeAuraHit"); sound.fireAuraHit = Clips("FireAuraHit"); sound.shieldAuraHit = Clips("ShieldAuraHit");
            sound.explosion = Clips("Explosion", 1.5f);
            // Confirm and select each take a single clip, not an array.
            sound.confirm = Clip("Confirm", 0.3f); sound.select = Clip("Select", 0.3f);
            sound.StartRoomSounds = Clips("StartRoomVoice", 2f); sound.WinRoomSounds = Clips("WinRoomVoice", 2f);
            sound.FriendlyKillSounds = Clips("FriendlyKillVoice", 2f); sound.GameOverSounds = Clips("GameOverVoice", 2f);
            sound.killStreakSounds = Clips("KillStreakVoice", 2f);
            // Entry 0 is the arcade music and entry 1 the versus music, each 120 s long.
            sound.BgMusic = new[] { Clip("ArcadeMusic", 120f), Clip("VersusMusic", 120f) };
            sound.audianceSound = Clips("Audience", 3f);
            sound.UltimateAttackMusic = Clips("UltimateMusic", 30f);
            sound.deathSounds = Clips("PlayerDeath"); sound.playerHitSounds = Clips("PlayerHit", 0.3f);
            sound.enemyDeathSounds = Clips("EnemyDeath");
            // The background source starts with no clip and is set to loop.
            sound.BGMusicSource = Source(go.transform, "BGMusic", null, true).gameObject;
            // Through the cache, this is the same clip object as UltimateAttackMusic[0].
            sound.UltimateAttackSource = Source(go.transform, "UltimateMusic", Clip("UltimateMusic", 30f), true).gameObject;
            sound.MenuMusicSource = Source(go.transform, "MenuMusic", Clip("MenuMusic", 120f), true).gameObject;
        }

        /// <summary>The canvas the lobby builds and keeps for the game: lobby slots, the players' HUD and the in-game panels.</summary>
        static Timer Canvas(bool versus)
        {
            var ui = Make("UIManager").AddComponent<UIManager>();
            var canvas = Make("Canvas").transform;
            ui.canvas = canvas.gameObject;
            var panels = new List<UIPanels>();
            // Each registered panel is known by its object's name. The list becomes ui.panels at
            // the end.
            void Panel(GameObject panel) { panels.Add(new UIPanels { name = panel.name, panel = panel }); }

            ui.noPlayerAdded = Sprite("NoPlayer");
            ui.playerSprites = new List<PlayerSprites>();
            ui.lockedPlayerSprites = new List<Sprite>();
            foreach (string character in Prefabs.Characters)
            {
                // The locked sprite is requested twice, and the cache returns the same Sprite for
                // both lists.
                ui.playerSprites.Add(new PlayerSprites { playerSprite = Sprite(character), lockedSprite = Sprite(character + "Locked") });
                ui.lockedPlayerSprites.Add(Sprite(character + "Locked"));
            }

            var lobby = Make("Lobby", canvas).transform;
            Panel(lobby.gameObject);
            Text(lobby, "Title", versus ? "Deathmatch" : "Arcade");
            ui.slots = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // The slots stay up in the game: the players' HUD finds its panel through them.
                var slot = Make("Slot" + (i + 1), canvas).transform;
                // Each slot starts with the NoPlayer image until a player joins.
                Image(slot, "Player", ui.noPlayerAdded);
                var browser = Make("Input", slot).AddComponent<PlayerCharacterBrowser>();
                // The player id counts from 1 and the slot index from 0, so Slot1 has id 1 and
                // index 0.
                browser.playerId = i + 1;
                browser.slotIndex = i;
                Text(slot, "Heading", "No player").color = Color.black;
                Text(slot, "Text", "Press x to join");
                ui.slots[i] = slot.gameObject;
                // The arrows images start inactive and are registered as panels Arrows1 to
                // Arrows4.
                Panel(Image(lobby, "Arrows" + (i + 1), Sprite("Arrows"), false).gameObject);
            }
            // The ready prompt starts hidden and flashes at speed 2 once it is shown.
            var info = Text(lobby, "Info", "All ready! Press X to start", false);
            info.gameObject.AddComponent<FlashingText>().flashSpeed = 2;
            Panel(info.gameObject);
            Panel(Text(lobby, "BackPanel", "Press O to go back", false).gameObject);
            // Only versus gets the rules line and the Time, Stock and NeedMorePlayers panels.
            if (versus)
            {
                Text(lobby, "Rules", "Press Triangle to change the rules");
                Panel(Text(lobby, "Time", "Time").gameObject);
                Panel(Text(lobby, "Stock", "Stock").gameObject);
                Panel(Text(lobby, "NeedMorePlayers", "Two players are needed", false).gameObject);
            }

            ui.PlayerPanels = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var hud = Make("PlayerPanel" + (i + 1), canvas).transform;
                Image(hud, "PlayerBorder");
                Image(hud, "WeaponIcon");
                Image(hud, "HP");
                // The ultimate meter starts at fill 0, so the screen dump shows Ult with fill 0.
                Image(hud, "Ult", null, true, 0f);
                Image(hud, "WeaponTimer");
                Text(hud, "Ulti-Text", "ULTIMATE READY", false);
                ui.PlayerPanels[i] = hud.gameObject;

                var playerUI = Make("PlayerUI-" + (i + 1), canvas, false).transform;
                Panel(playerUI.gameObject);
                var score = Make("ScorePanel", playerUI).transform;
                // The score texts are active only in arcade.
                Text(score, "Score-Text", "Score", !versus);
                Text(score, "Score", "0", !versus);
                Text(playerUI, "Stocks-Text", "Stocks", false);
                // The stocks label and panel start inactive in both modes.
                var stocks = Make("StocksPanel", playerUI, false).transform;
                // One icon per stock the versus manager starts with.
                for (int s = 0; s < Stocks; s++) Image(stocks, "Stock" + (s + 1), Sprite("Stock"));
            }

            var levelPanel = Make("LevelPanel", canvas, false).transform;
            Panel(levelPanel.gameObject);
            var levelInfo = Make("LevelInfo", levelPanel).transform;
            // The level info texts start at Level 1, and the enemy counters at 0 and 0.
            Text(levelInfo, "Label", "Level");
            Text(levelInfo, "Number", "1");
            var enemyInfo = Make("EnemyInfo", levelPanel).transform;
            Text(enemyInfo, "Kills", "0");
            Text(enemyInfo, "TotalEnemies", "0");
            Panel(Text(canvas, "LevelComplete", "Level complete!", false).gameObject);
            Panel(Text(canvas, "PausPanel", "Paused. X: restart, O: resume", false).gameObject);
            Panel(Text(canvas, "GameOver", "Game over. X: play again", false).gameObject);
            // Both scoreboards exist in both lobbies, and each gets the arcade and the versus row
            // prefab.
            foreach (string board in new[] { "ScoreBoardPanel", "ScoreBoardPanelPVP" })
            {
                var panel = Make(board, canvas, false);
                Panel(panel);
                var rows = Make("HighScore", panel.transform).AddComponent<HighScore>();
                rows.arcadePlayerScoreEntryPrefab = Prefabs.ArcadeRow;
                rows.pvpPlayerScoreEntryPrefab = Prefabs.VersusRow;
            }
            // The timer text starts empty and inactive.
            Panel(Text(canvas, "TimerPanel", "", false).gameObject);
            var time = Text(canvas, "PVPTime", "", false);
            Panel(time.gameObject);
            ui.panels = panels.ToArray();
            // The Timer sits on the PVPTime text. The arcade lobby discards the returned value.
            return time.gameObject.AddComponent<Timer>();
        }

        /// <summary>A room: child 0 is the exit door, then the entrance with its back door, the walls and the floor.</summary>
        public static GameObject Room(Transform parent, bool active)
        {
            // The room is tagged Level. The exit door is created first so that it becomes child 0.
            var room = Make("Room", parent, active, "Level");
            var exit = Make("ExitDoor", room.transform);
            // Along z, the entrance is at 2, the enemy spawn at 40 and the exit at 44.
            exit.transform.localPosition = new Vector3(0, 1, 44);
            exit.AddComponent<Animator>();
            var door = exit.AddComponent<DoorScript>();
            door.Level = room;
            // NextRoom is an empty child of the exit, handed to the door script as its child.
            door.child = Make("NextRoom", exit.transform).transform;
            Box(exit, new Vector3(6, 2, 2), true);

            var spawner = Make("EnemySpawnPoint", room.transform);
            spawner.transform.localPosition = new Vector3(0, 0, 40);
            spawner.AddComponent<SpawnPoint>().spawnPoint = spawner.transform;

            var entrance = Make("Entrance", room.transform);
            entrance.transform.localPosition = new Vector3(0, 1, 2);
            Box(entrance, new Vector3(6, 2, 1), true);
            // The back door starts inactive, and the entrance's script gets a reference to it.
            var backDoor = Make("BackDoor", room.transform, false);
            backDoor.AddComponent<Animator>();
            entrance.AddComponent<CloseDoorScript>().backDoor = backDoor;

            foreach (float x in new[] { -35f, 35f })
            {
                var wall = Make("Wall", room.transform, true, "Wall");
                wall.transform.localPosition = new Vector3(x, 1, 22);
                // Each wall is centred at z 22 and is 46 long, so it spans z -1 to 45 at x -35 and
                // x 35.
                Box(wall, new Vector3(1, 2, 46));
            }
            return room;
        }

        static void BuildLevel(bool versus)
        {
            // The level's first room is built at scene root. The prefab room goes to the spawn
            // manager separately.
            Room(null, true);
            Make("ScoreManager").AddComponent<ScoreManager>();
            for (int i = 0; i < 4; i++)
                Make("PlayerSpawnPoint" + (i + 1), null, true, "PlayerSpawnPoint").transform.position = new Vector3(-3 + 2 * i, 0, 6);

            var rig = Make("CameraRig");
            // The rig starts at the same offset that the follow script keeps, (0, 20, -5).
            rig.transform.position = new Vector3(0, 20, -5);
            rig.AddComponent<CameraShake>();
            var cameraObject = Make("Main Camera", rig.transform, true, "MainCamera");
            cameraObject.AddComponent<Camera>().orthographicSize = 10;
            var follow = cameraObject.AddComponent<CameraFollowPlayers>();
            follow.offset = new Vector3(0, 20, -5);
            follow.ClampPositionMin = new Vector3(-20, 0, -5);
            // The camera is clamped to x from -20 to 20 and z from -5 to 35.
            follow.ClampPositionMax = new Vector3(20, 0, 35);

            var spawn = Make("SpawnManager").AddComponent<SpawnManager>();
            spawn.NavMeshSurface = Make("NavMesh").AddComponent<NavMeshSurface>();
            spawn.Rooms = new[] { Prefabs.Room };
            spawn.PickUp = Prefabs.PickUp;
            spawn.enemies = Prefabs.Enemies;
            // Versus spawns no enemies, arcade spawns 5.
            spawn.numberOfEnemies = versus ? 0 : 5;
            spawn.objectsToSpawn = new[] { Prefabs.Crate, Prefabs.Barrel };
            spawn.Turrets = new[] { Prefabs.Turret };
            spawn.UltimateResource = Prefabs.UltimateResource;
            spawn.Grenade = Prefabs.Grenade;
            spawn.MiniExplosion = Prefabs.MiniExplosion;
            // Index 1 is the MuzzleFlash effect, the one that has flashScript.
            spawn.MuzzleFlash = Prefabs.Particles[1].gameObject;

            var pickups = Make("PickUpManager").AddComponent<PickUpManager>();
            pickups.duration = 10;
            pickups.Tier1pickups = Prefabs.Tiers[0];
            pickups.Tier2pickups = Prefabs.Tiers[1];
            pickups.Tier3pickups = Prefabs.Tiers[2];
            pickups.Tier4pickups = Prefabs.Tiers[3];
            // Pickups show their floating text with the same prefab the players use.
            pickups.textObject = Prefabs.FloatingText;
            pickups.UltimateAttackPrefab = Prefabs.Ultimate;

            Make("XmasMode").AddComponent<XmasMode>().tomteLuva = Prefabs.Hat;

            // What a click on the screen lands on: a plane under the floor.
            var floor = Make("Floor", null, true, "Floor");
            floor.transform.position = new Vector3(0, -1.6f, 0);
            // A centre at -1.6 and a height of 1 put the top of the plane at -1.1.
            Box(floor, new Vector3(200, 1, 200));
            var drone = Make("Drone");
            // The drone's agent moves at speed 8.
            drone.AddComponent<NavMeshAgent>().speed = 8;
            drone.AddComponent<MoveToClickPoint>();
            drone.AddComponent<ClickForParticleSystem>().number = 2;

            Make("FPS").AddComponent<FPS_Display>();
            cameraObject.AddComponent<VisualRadar>();
            var sentry = Make("Sentry");
            // The sentry stands at (0, 1, -2), turned 150 degrees about y.
            sentry.transform.SetPositionAndRotation(new Vector3(0, 1, -2), Quaternion.Euler(0, 150, 0));
            sentry.AddComponent<EnemyAim>();
            var beam = Make("IceBeam").AddComponent<IceBeamTest>();
            // The beam gets the three sprite pieces in order: start, middle and end.
            beam.laserStart = Prefabs.BeamStart;
            beam.laserMiddle = Prefabs.BeamMiddle;
            beam.laserEnd = Prefabs.BeamEnd;
        }
    }
}
