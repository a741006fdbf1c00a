// The host's part that Unity's scenes would hold: builds MainClassic and MainMultiplayer from the
// objects the game's scripts look up. Art is blank placeholders.
using System;
using System.Linq;
using Classic;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            // These names are the strings that Program and GameControl.OnGameEnd pass to
            // LoadLevel.
            Engine.Register("MainClassic", MainClassic);
            Engine.Register("MainMultiplayer", MainMultiplayer);
        }

        private static void MainClassic()
        {
            GameObject cam = MainCamera();
            GUIControl gui = cam.AddComponent<GUIControl>();
            // Each public Texture field of GUIControl gets a blank texture named after the field,
            // so the recorded GUI draws show which one was drawn.
            foreach (var field in typeof(GUIControl).GetFields().Where(f => f.FieldType == typeof(Texture)))
            {
                field.SetValue(gui, new Texture { name = field.Name });
            }
            // There are twelve pictures, picture0 to picture11, the same count as the postcards
            // below.
            gui.pictures = Enumerable.Range(0, 12).Select(i => new Texture { name = "picture" + i }).ToArray();
            cam.AddComponent<Classic.GameControl>().blinkMarker = new GameObject("BlinkMarker");
            cam.AddComponent<CameraControl>();
            cam.AddComponent<Classic.InputControl>();

            GameObject canvas = new GameObject("PostCardCanvas");
            canvas.AddComponent<PostCardCanvasControl>().postCards = Enumerable.Range(0, 12).Select(i => new Sprite { name = "postcard" + i }).ToArray();
            Child(canvas, "PostCard").AddComponent<Image>();
            // Close calls HidePostCard on the camera's GUIControl, which ties this canvas to the
            // GUI built above.
            ButtonOn(canvas, "Close", gui.HidePostCard);
            // Common adds the sound and fade managers that both levels share.
            Common();
        }

        private static void MainMultiplayer()
        {
            GameObject cam = MainCamera();
            Multiplayer.GameControl game = cam.AddComponent<Multiplayer.GameControl>();
            cam.AddComponent<MapControl>();
            cam.AddComponent<ScoreControl>();
            cam.AddComponent<GameNetHandle>();
            cam.AddComponent<CoinControl>();
            cam.AddComponent<Multiplayer.InputControl>();

            GameObject home = new GameObject("HomeFrontCanvas");
            home.AddComponent<HomeFrontCanvasControl>();
            ItemControl items = home.AddComponent<ItemControl>();
            GameObject prefabs = Child(home, "Prefabs");
            // The prefab holder is inactive, so its templates stay out of Find, FindObjectOfType
            // and the show listing while ItemControl still holds them.
            prefabs.SetActive(false);
            // ItemImageM1 to ItemImageM3 fill indices 0 to 2; the effects are filled the same way
            // and then start hidden.
            items.ItemPrefabs = Enumerable.Range(1, 3).Select(i => Child(prefabs, "ItemImageM" + i)).ToArray();
            items.ItemEffects = Enumerable.Range(1, 3).Select(i => Child(home, "ItemEffect" + i)).ToArray();
            foreach (GameObject g in items.ItemPrefabs)
            {
                g.AddComponent<Image>();
            }
            foreach (GameObject g in items.ItemEffects)
            {
                g.SetActive(false);
            }

            GameObject front = new GameObject("GameFrontCanvas");
            GameFrontCanvasControl control = front.AddComponent<GameFrontCanvasControl>();
            GameObject pause = Child(front, "PauseGroup");
            ButtonOn(pause, "Play", control.OnPlayButton);
            ButtonOn(pause, "Home", control.OnHomeButton);
            ButtonOn(pause, "Back", control.OnBackButton);
            // The pause group starts hidden; Stop shows it before it calls OnStopButton.
            pause.SetActive(false);
            ButtonOn(front, "Stop", () =>
            {
                pause.SetActive(true);
                control.OnStopButton();
            });
            Child(front, "FeverStart");
            GameObject fade = Child(front, "FadeGroup");
            // The tag lets scripts reach this group with FindWithTag, which only sees it while
            // both it and GameFrontCanvas are active.
            fade.tag = "GameFront";
            // Index i ties OnItemUse i to SetBox i and to ItemSetButton i.
            Action[] uses = { control.OnItemUse0, control.OnItemUse1, control.OnItemUse2 };
            for (int i = 0; i < 3; i++)
            {
                Child(fade, "SetBox" + i).AddComponent<Image>();
                ButtonOn(fade, "ItemSetButton" + i, uses[i]);
            }
            control.first = Child(front, "First");
            control.Second = Child(front, "Second");
            control.third = Child(front, "Third");
            control.fourth = Child(front, "Fourth");
            control.fifth = Child(front, "Fifth");
            // These Move objects are the only ones whose anchored position show prints.
            foreach (string color in new[] { "White", "Yellow", "Red", "Blue", "Green" })
            {
                Child(front, "Move" + color);
            }

            GameObject end = new GameObject("GameEndFrontCanvas");
            // GameControl gets the end canvas by reference because the canvas stays inactive until
            // the race ends, and GameObject.Find skips inactive objects.
            game.GameEndFrontCanvas = end;
            GameEndFrontCanvasControl result = end.AddComponent<GameEndFrontCanvasControl>();
            end.AddComponent<ADCAdManager>();
            ButtonOn(end, "AdBtn", result.AdBtn);
            Child(end, "NoAdBtn");
            ButtonOn(end, "PremiumButton", result.OnStorePopup);
            ButtonOn(end, "Back", result.OnBackButton);
            ButtonOn(end, "Title", result.OnTitleBack);
            ButtonOn(end, "LeaderBoardTime", result.OnLeaderBoardTime);
            ButtonOn(end, "LeaderBoardGP", result.OnLeaderBoardGP);
            ButtonOn(end, "Achievement", result.OnAchievement);
            ButtonOn(end, "Share", result.OnShareButton);
            result.AdPoint = Child(end, "AdPoint");
            result.AdPointEffect = Child(end, "AdPointEffect");
            result.Failed = Child(end, "Failed");
            // The result markers and the canvas itself start hidden; OnGameOver shows the canvas
            // and Failed.
            result.AdPoint.SetActive(false);
            result.AdPointEffect.SetActive(false);
            result.Failed.SetActive(false);
            end.SetActive(false);

            // The path runway1/GoalTargetBox12 is what OnScoreEnd looks up to disable the
            // collider.
            Child(new GameObject("runway1"), "GoalTargetBox12").AddComponent<BoxCollider>();
            new GameObject("AdMobManager").AddComponent<AdMobManager>();
            new GameObject("Util").AddComponent<Util>();
            Common();
        }

        private static GameObject MainCamera()
        {
            // The MainCamera tag is what Camera.main searches for, and the host reaches the game's
            // components through it.
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            return cam;
        }

        private static void Common()
        {
            GameObject sound = new GameObject("SoundManager");
            sound.AddComponent<SoundManager>();
            foreach (string name in new[] { "tap", "button", "endlessBGM", "endlessBGMRhythm" })
            {
                // Each named child gets one AudioSource; since the clips are blank, only looping
                // sources report playing.
                Child(sound, name).AddComponent<AudioSource>();
            }
            // This is the texture that FadeManager draws tinted black.
            new GameObject("FadeManager").AddComponent<FadeManager>().fadeTexture = new Texture { name = "fade" };
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject g = new GameObject(name);
            // SetParent links both ways, so Path and Transform.Find can see the child.
            g.transform.SetParent(parent.transform);
            return g;
        }

        private static void ButtonOn(GameObject parent, string name, Action onClick)
        {
            // A click on the button runs the given action, and show lists the button with its
            // interactable flag.
            Child(parent, name).AddComponent<Button>().onClick.AddListener(onClick);
        }
    }
}
