/*
 * Drives the multiplayer in-game overlay. Each frame it ranks the local player against the other
 * cubes by their z positions from GameNetHandle, shows one of five rank badges, and slides
 * coloured markers along a progress bar. It also fills, uses and restores the item slots. Awake
 * caches the camera's GameControl, InputControl, ScoreControl and GameNetHandle plus the slot
 * objects, so every other method depends on it having run. Using an item runs OnItemUseN →
 * UseBoxItem → NoUseItem: the slots are dimmed, a per-item wait runs, then buttons come back for
 * slots that still hold something, while the item type goes out through
 * GameNetHandle.G2N_PlayerUseItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;


namespace Multiplayer
{
    /// <summary>
    /// The transform.Find lookups below expect PauseGroup, FeverStart and FadeGroup directly under
    /// this object, with FadeGroup holding SetBox0..2 and ItemSetButton0..2 children. Awake and
    /// OnApplicationPause are Unity callbacks.
    /// </summary>
    public class GameFrontCanvasControl : MonoBehaviour
    {
        private GameObject m_soundManager;
        /// <summary>
        /// Supplies Players (the number of cubes compared, minus one), Status (checked against
        /// STAT_GAME) and SyncCheck (which gates the marker movement).
        /// </summary>
        private GameControl m_gameControl;
        private InputControl m_inputControl;
        private MapControl m_mapControl;
        /// <summary>
        /// Source of cubePos through cubePos4 and playerColor0. Rank and MoveCubeUI treat cubePos
        /// as the local player's own cube and the numbered ones as the others.
        /// </summary>
        private GameNetHandle m_gameNetHandle;
        private ScoreControl m_scoreControl;
        private HomeFrontCanvasControl m_homeFrontControl;
        private GameObject m_pauseGO;
        private ItemControl m_itemControl;
    
        /// <summary>
        /// One parent object per item slot, found as SetBox0.. under the object tagged GameFront.
        /// Item visuals are instantiated under these and destroyed when a slot is refilled or used.
        /// </summary>
        private GameObject[] m_boxGO;
        private GameObject m_feverStartGO;

        /// <summary>
        /// Read by UIUpdate on each loop. While it is false only the rank badge updates and the
        /// progress markers stay where they are.
        /// </summary>
        public bool CubeUICheck = false;

        /// <summary>
        /// World z range of the course, mapped linearly onto the bar by GetAnchoredPosition. As
        /// public serialized fields, values set in the Inspector replace these defaults.
        /// </summary>
        public float StageStart = -125;
        public float StageEnd = 456;
        private float Bar_Left = -5;
        private float Bar_Right = 1.5f;
        /// <summary>
        /// Bar x range in anchored units that StageStart..StageEnd is mapped onto; with these
        /// defaults the bar spans 7.7 units.
        /// </summary>
        float UIStageStart = -2;
        float UIStageEnd = 5.7f;

        /// <summary>
        /// Rank badges. Each RankN method sets all five, so all must be assigned, and exactly one
        /// stays active afterwards.
        /// </summary>
        public GameObject first;
        public GameObject Second;
        public GameObject third;
        public GameObject fourth;
        public GameObject fifth;


        /// <summary>
        /// Caches references once. Find returns null for a missing or inactive object, and that
        /// would make the chained .gameObject or GetComponent throw here. Camera.main also needs a
        /// camera tagged MainCamera that carries all five controller components.
        /// </summary>
        public void Awake()
        {

            m_pauseGO = transform.Find("PauseGroup").gameObject;
            m_feverStartGO = transform.Find("FeverStart").gameObject;
            m_soundManager = GameObject.Find("SoundManager");
			m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
			m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
			m_inputControl = Camera.main.gameObject.GetComponent<InputControl>();
			m_gameNetHandle = Camera.main.gameObject.GetComponent<GameNetHandle>();
			m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
			m_homeFrontControl = GameObject.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>();
            GameObject go = GameObject.Find("HomeFrontCanvas");
            m_itemControl = go.GetComponent<ItemControl>();
            GameObject gameFront = GameObject.FindGameObjectWithTag("GameFront");


            // The slot count comes from ItemControl.ITEM_SET_MAX, while the button and fade
            // helpers further down loop over a fixed three slots.
            m_boxGO = new GameObject[ItemControl.ITEM_SET_MAX];
            for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++)
            {
                m_boxGO[i] = gameFront.transform.Find("SetBox" + i).gameObject;
            }	

        } 

        /// <summary>
        /// Endless coroutine with no exit of its own. It runs until it is stopped or this
        /// GameObject is deactivated or destroyed.
        /// </summary>
        public IEnumerator UIUpdate()
        {

            while (true)
            {
                Rank();
                // When CubeUICheck is false, this branch yields once and the trailing yield below
                // yields again, so Rank runs every second frame in that state. When it is true but
                // SyncCheck is false, only the trailing yield runs.
                if(CubeUICheck == false)
                {
                    yield return null;
                }
                else if(CubeUICheck == true && m_gameControl.SyncCheck == true)
                {
                    MoveCubeUI();
                }
                yield return null;

            }

        }

        /// <summary>
        /// Ranks the local cube by comparing cubePos.z with the others. Players + 1 cubes are read
        /// (cubePos up to cubePos{Players}), so Players ranges from 0 to 4. Any other value matches
        /// no case and leaves the badge and ScoreControl.Rank unchanged. A larger z ranks higher,
        /// and each case writes the same rank to the badge and to ScoreControl.
        /// </summary>
        public void Rank()
        {


            switch(m_gameControl.GetComponent<GameControl>().Players)
            {
                case 0:
                    Rank1();
                    m_scoreControl.Rank = 1;
                    break;

                case 1:
                    // Sorted ascending, so index 0 holds the rearmost z. A local z found at index
                    // i gives rank (Players + 1 − i). Example: local 40 and other 70 sort to [40,
                    // 70]; the match at index 0 gives rank 2.
                    float[] charaPos2 = {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z};
                    Array.Sort(charaPos2);
                    // Matching stops at the first equal entry, so a tie resolves to the lower
                    // rank. Example: local 50 and other 50 sort to [50, 50]; the match at index 0
                    // gives Rank2 and ScoreControl.Rank = 2.
                    if (m_gameNetHandle.cubePos.z == charaPos2[0])
                    {
                        Rank2();
                        m_scoreControl.Rank = 2;
                    }
                    else
                    {
                        if (m_gameNetHandle.cubePos.z == charaPos2[1])
                        {
                            Rank1();
                            m_scoreControl.Rank = 1;
                        }
                    }
                    break;

                case 2:
                    // Example with three cubes: local 30 and others 10 and 20 sort to [10, 20,
                    // 30]. The local z matches index 2, giving Rank1 and ScoreControl.Rank = 1.
                    float[] charaPos3 = {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z, m_gameNetHandle.cubePos2.z};
                    Array.Sort(charaPos3);
                    if (m_gameNetHandle.cubePos.z == charaPos3[0])
                    {
                        Rank3();
                        m_scoreControl.Rank = 3;
                    }
                    else
                    {
                        if (m_gameNetHandle.cubePos.z == charaPos3[1])
                        {
                            Rank2();
                            m_scoreControl.Rank = 2;
                        }
                        else
                        {
                            if (m_gameNetHandle.cubePos.z == charaPos3[2])
                            {
                                Rank1();
                                m_scoreControl.Rank = 1;
                            }

                        }
                    }
                    break;

                case 3:
                    float[] charaPos4 = {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z, m_gameNetHandle.cubePos2.z, m_gameNetHandle.cubePos3.z};
                    Array.Sort(charaPos4);
                    if (m_gameNetHandle.cubePos.z == charaPos4[0])
                    {
                        Rank4();
                        m_scoreControl.Rank = 4;
                    }
                    else
                    {
                        if (m_gameNetHandle.cubePos.z == charaPos4[1])
                        {
                            Rank3();
                            m_scoreControl.Rank = 3;
                        }
                        else
                        {
                            if (m_gameNetHandle.cubePos.z == charaPos4[2])
                            {
                                Rank2();
                                m_scoreControl.Rank = 2;
                            }
                            else
                            {
                                if (m_gameNetHandle.cubePos.z == charaPos4[3])
                                {
                                    Rank1();
                                    m_scoreControl.Rank = 1;
                                }
                            }
                        }
                    }
                    break;
                case 4:
                    // Five cubes is the largest case; it is the only place in Rank where cubePos4
                    // is read.
                    float[] charaPos5 = {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z, m_gameNetHandle.cubePos2.z, m_gameNetHandle.cubePos3.z, m_gameNetHandle.cubePos4.z};
                    Array.Sort(charaPos5);
                    if (m_gameNetHandle.cubePos.z == charaPos5[0])
                    {
                        Rank5();
                        m_scoreControl.Rank = 5;
                    }
                    else
                    {
                        if (m_gameNetHandle.cubePos.z == charaPos5[1])
                        {
                            Rank4();
                            m_scoreControl.Rank = 4;
                        }
                        else
                        {
                            if (m_gameNetHandle.cubePos.z == charaPos5[2])
                            {
                                Rank3();
                                m_scoreControl.Rank = 3;
                            }
                            else
                            {
                                if (m_gameNetHandle.cubePos.z == charaPos5[3])
                                {
                                    Rank2();
                                    m_scoreControl.Rank = 2;
                                }
                                else
                                {
                                    if (m_gameNetHandle.cubePos.z == charaPos5[4])
                                    {
                                        Rank1();
                                        m_scoreControl.Rank = 1;
                                    }
                                }
                            }
                        }
                    }
                    break;

              }

        }


        /// <summary>
        /// Each RankN activates its own badge and deactivates the other four, so repeating the call
        /// every frame changes nothing once the rank is stable.
        /// </summary>
        public void Rank1()
        {
            first.SetActive(true);
            Second.SetActive(false);
            third.SetActive(false);
            fourth.SetActive(false);
            fifth.SetActive(false);

        }

        public void Rank2()
        {
            first.SetActive(false);
            Second.SetActive(true);
            third.SetActive(false);
            fourth.SetActive(false);
            fifth.SetActive(false);

        }

        public void Rank3()
        {
            first.SetActive(false);
            Second.SetActive(false);
            third.SetActive(true);
            fourth.SetActive(false);
            fifth.SetActive(false);

        }

        public void Rank4()
        {
            first.SetActive(false);
            Second.SetActive(false);
            third.SetActive(false);
            fourth.SetActive(true);
            fifth.SetActive(false);

        }

        public void Rank5()
        {
            first.SetActive(false);
            Second.SetActive(false);
            third.SetActive(false);
            fourth.SetActive(false);
            fifth.SetActive(true);

        }

        /// <summary>
        /// Positions the coloured markers. Whenever the local colour is handled for this player
        /// count, its marker takes cubePos. The other colours take cubePos1, cubePos2 and so on, in
        /// the fixed order white, yellow, red, blue, green with the local colour skipped. Example
        /// with Players 2 and local red: red ← cubePos, white ← cubePos1, yellow ← cubePos2. A
        /// local colour outside the handled set moves no marker.
        /// </summary>
        public void MoveCubeUI()
        {
            switch (m_gameControl.GetComponent<GameControl>().Players)
            {
                case 0:
                    // With a single cube only the white marker is handled.
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveWhite_Pos();

                    break;

                case 1:
                    // Two cubes use white and yellow. The first pair of checks moves the local
                    // marker and the second pair moves the opponent's marker with cubePos1.
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveYellow_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveWhite_Pos();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveYellow_Pos1();    
                    break;

                case 2:
                    // Three cubes use white, yellow and red. The three groups of checks fill
                    // cubePos, cubePos1 and cubePos2 in turn.
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveRed_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveYellow_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveWhite_Pos();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveYellow_Pos1();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveYellow_Pos2();    
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveRed_Pos2();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveRed_Pos2();

                    break;

                case 3:
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveBlue_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveRed_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveYellow_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveWhite_Pos();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveYellow_Pos1();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveYellow_Pos2();    
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveYellow_Pos2();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveRed_Pos2();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveRed_Pos2();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveRed_Pos3();    
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveBlue_Pos3();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveBlue_Pos3();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveBlue_Pos3();

                    break;

                case 4:
                    // Five cubes add green, whose enum member is NETWORK_PLAYER_GREE.
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
                        MoveGreen_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveBlue_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveRed_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveYellow_Pos();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveWhite_Pos();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveWhite_Pos1();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveYellow_Pos1();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
                        MoveYellow_Pos2();    
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveYellow_Pos2();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveYellow_Pos2();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveRed_Pos2();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveRed_Pos2();

                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
                        MoveRed_Pos3();    
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveRed_Pos3();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveBlue_Pos3();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveBlue_Pos3();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveBlue_Pos3();

                    // The last slot, cubePos4, goes to green's marker, unless the local player is
                    // green; in that case blue takes it.
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
                        MoveBlue_Pos4();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                        MoveGreen_Pos4();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                        MoveGreen_Pos4();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                        MoveGreen_Pos4();
                    if(m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
                        MoveGreen_Pos4();    
                    break;
            }
        }
        
        /// <summary>
        /// Linear map from course z to bar x: x = UIStageStart + (UIStageEnd − UIStageStart) · (z −
        /// StageStart) / (StageEnd − StageStart). With the defaults, z = 165.5 gives 290.5 / 581 =
        /// 0.5, so x = −2 + 7.7 · 0.5 = 1.85. z = −125 gives −2 and z = 456 gives 5.7. Results are
        /// not clamped, so z outside the range lands past the bar ends, and equal StageStart and
        /// StageEnd divides by zero.
        /// </summary>
        Vector3 GetAnchoredPosition(float posz)
        {
            float UIDistance = UIStageEnd - UIStageStart;
            float StageDistance = StageEnd - StageStart;
            float gocharapos = posz - StageStart;
            float UIPosX = UIStageStart + UIDistance * (gocharapos / StageDistance);

            // y and z of the anchored position are fixed, so only x follows the cube.
            return new Vector3(UIPosX, 2.5f, 105);
        }


        /// <summary>
        /// Each Move…_Pos method looks up its marker by name with GameObject.Find on every call,
        /// which only sees active objects. The suffix picks the source: none reads cubePos, 1 reads
        /// cubePos1, and so on up to 4.
        /// </summary>
        public void MoveWhite_Pos()
        {
            RectTransform UItrans = GameObject.Find("MoveWhite").GetComponent<RectTransform>();
        
            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos.z); 

        }

        public void MoveWhite_Pos1()
        {
            RectTransform UItrans = GameObject.Find("MoveWhite").GetComponent<RectTransform>();
        
            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos1.z); 

        }

        public void MoveYellow_Pos()
        {
            RectTransform UItrans = GameObject.Find("MoveYellow").GetComponent<RectTransform>();
        
            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos.z); 

        }

        public void MoveYellow_Pos1()
        {
            RectTransform UItrans = GameObject.Find("MoveYellow").GetComponent<RectTransform>();
        
            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos1.z); 

        }

        public void MoveYellow_Pos2()
        {
            RectTransform UItrans = GameObject.Find("MoveYellow").GetComponent<RectTransform>();
        
            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos2.z); 

        }

        public void MoveRed_Pos()
        {
            RectTransform UItrans = GameObject.Find("MoveRed").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos.z);    

        }

        public void MoveRed_Pos2()
        {
            RectTransform UItrans = GameObject.Find("MoveRed").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos2.z);    

        }

        public void MoveRed_Pos3()
        {
            RectTransform UItrans = GameObject.Find("MoveRed").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos3.z);    

        }

        public void MoveBlue_Pos()
        {
            RectTransform UItrans = GameObject.Find("MoveBlue").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos.z);   

        }

        public void MoveBlue_Pos3()
        {
            RectTransform UItrans = GameObject.Find("MoveBlue").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos3.z);   

        }

        public void MoveBlue_Pos4()
        {
            RectTransform UItrans = GameObject.Find("MoveBlue").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos4.z);   

        }

        public void MoveGreen_Pos()
        {
            RectTransform UItrans = GameObject.Find("MoveGreen").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos.z);

        }

        public void MoveGreen_Pos4()
        {
            RectTransform UItrans = GameObject.Find("MoveGreen").GetComponent<RectTransform>();

            UItrans.anchoredPosition3D = GetAnchoredPosition(m_gameNetHandle.cubePos4.z);

        }

        /// <summary>
        /// Unity calls this with true when the app loses focus to the background and with false
        /// when it returns.
        /// </summary>
        void OnApplicationPause(bool pauseStatus) 
		{
            if (pauseStatus)
            {
                // Only sets the FadeManager pause flag; this method never clears it.
                SingletonMonoBehaviour<FadeManager>.Instance.Paused = true;
            }
            else
            {
                // Coming back while a match is running ends the match through OnBackButton, which
                // also counts one failure.
                if (m_gameControl.Status == GameControl.GameStatus.STAT_GAME)
                {
                    OnBackButton();
                }
            }
        }


        //############################
        //  BOXアイテムを設定する
        //############################
        public void SetBoxItems()
        {
            // Rebuilds every slot from ItemControl. Old visuals are destroyed first. A slot with
            // id > 0 gets a fresh prefab instance and a fully opaque frame; id 0 or less leaves
            // the slot empty at alpha 0.2. Ends by enabling all three item buttons, empty slots
            // included.
            for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++)
            {
                // Destroy is deferred to the end of the frame, so the old children still exist
                // while the new instance is added.
                DestroyBoxItem(i);
                Transform t = m_boxGO[i].transform;
                int itemID = m_itemControl.GetBoxItemId(i);
                if (itemID > 0)
                {
                    // Instantiate names the copy "<prefab name>(Clone)". OnItemUseN searches for
                    // names such as SetBox0/ItemImageM1(Clone) to decide which network item to
                    // send.
                    GameObject itemGO = Instantiate(m_itemControl.GetItemPrefab(itemID)) as GameObject;
                    // Position is set in world space before SetParent, which keeps world position
                    // by default, so the item stays on the slot.
                    itemGO.transform.position = t.position;
                    itemGO.transform.SetParent(t);
                    NoItemBoxAlpha(i, 1.0f);
                }
                else
                {
                    NoItemBoxAlpha(i, 0.2f);
                }
            }
            SetActiveButton(true);
        }

        //######################
        //  BOXアイテムの削除
        //######################
        private void DestroyBoxItem(int boxId)
        {
            // Enumerating the transform yields its direct children. Destroy takes effect only at
            // the end of the frame, so they remain findable by name until then.
            foreach(Transform t in m_boxGO[boxId].transform) {
                Destroy(t.gameObject);
           }
        }

        //##############################
        //  半透明でアイテムボックスを見せる
        //##############################
        private void NoItemBoxAlpha(int id,float alpha)  {
        // Fades the Image on FadeGroup/SetBox{id} under this object, not the m_boxGO slot. Only
        // the alpha channel is replaced; the RGB stays.
        Transform t = transform.Find("FadeGroup").Find("SetBox" + id);
        Image i = t.GetComponent<Image>();
        Color c = i.color;
        c.a = alpha;
        i.color = c; 
        }

        //#############
        //  アイテム使う
        //#############
        private void UseBoxItem(int boxId)
        {

            // An empty slot (id 0 or less) does nothing. Otherwise the effect starts,
            // InputControl.IgnoreUp is set, and the cooldown coroutine begins. The visual is then
            // removed and the slot id cleared before the use is logged.
            int itemID = m_itemControl.GetBoxItemId(boxId);
            if (itemID > 0)
            {
                m_itemControl.StartEffect(itemID);
                m_inputControl.IgnoreUp = true;
                // Started by name, so the string must match NoUseItem. The part before its first
                // yield, which dims all slots, runs immediately inside this call.
                StartCoroutine("NoUseItem",itemID);
                DestroyBoxItem (boxId);
                // Once cleared, later reads of this slot's id see it as empty, even though the
                // visual lingers until the end of the frame.
                m_itemControl.ClearBoxItemId(boxId);

                //  アイテム使いました
                if (itemID == 1) {   // ワープ君
                     // Analytics names by id: 1 logs Skip, 2 logs Decrease, 3 logs Meteor, and any
                     // other id logs nothing.
                     FlurryManager.logEvent("Multi_Use_Skip");
                }
                else if (itemID == 2) {   // マジ卍
                    FlurryManager.logEvent("Multi_Use_Decrease");
                }
                else if (itemID == 3) {   // 隕石
                    FlurryManager.logEvent("Multi_Use_Meteor");
                }
            }
            
        }

        //  マルチ用
        public void FlurryCheckBoxItem(){
        // Logs one purchase event per filled slot among the first three. Two slots holding the
        // same item therefore log that event twice.
        for (int i = 0; i < 3; i++)
        {
            int itemID = m_itemControl.GetBoxItemId(i);
            if (itemID == 1) {   // ワープ君
                FlurryManager.logEvent("Multi_Buy_Skip");
            }
            else if (itemID == 2) {   // マジ卍
                FlurryManager.logEvent("Multi_Buy_Decrease");
            }
            else if (itemID == 3) {   // 隕石
                FlurryManager.logEvent("Multi_Buy_Meteor");
            }
        }
        }

        //##############
        //  アイテム使う
        //##############
        public IEnumerator NoUseItem(int id)
        {
            // Dims every slot first. It then waits sleepTime and restores full alpha, and finally
            // re-enables buttons only for slots that still hold an item.
            UseItemAlpha(0.2f);
            float sleepTime = 0.0f;
            // Only ids 3 (0.9 s) and 4 or 6 (2.7 s) wait; every other id, including the unlisted
            // 5, uses 0.
            switch(id)
            {
                case 0:
                    sleepTime = 0.0f;
                    break;
                case 1:
                    sleepTime = 0.0f; 
                    break;
                case 2:
                    sleepTime = 0.0f;
                    break;
                case 3:
                    sleepTime = 0.9f;
                    break;
                case 4:
                    sleepTime = 2.7f;
                    break;
                case 6:
                    sleepTime = 2.7f;
                    break;
                default:
                    sleepTime = 0.0f;
                    break;
             }

            // WaitForSeconds counts scaled time, so the cooldown does not advance while
            // Time.timeScale is 0.
            yield return new WaitForSeconds(sleepTime);
            UseItemAlpha(1.0f);
            UseItemButton();

        }

        //#################################
        //  アイテム使った後半透明で見えるように
        //#################################
        private void UseItemAlpha(float alpha)
        {

            // For each of the three slots, the frame Image takes the alpha. If the slot's first
            // child has an Image, that child takes it too; otherwise the frame is forced back to
            // 0.2, so an empty slot stays faded even at alpha 1. Example: alpha 1.0 on an empty
            // slot leaves the frame at 0.2; on a filled slot, frame and item both become 1.0.
            for (int i = 0; i < 3; i++)
            {
                Transform t = transform.Find("FadeGroup").Find("SetBox" + i);
                Image item1 = t.GetComponent<Image>();
                Color itemColor1 = item1.color;
                itemColor1.a = alpha;
                item1.color = itemColor1;

                Image item = null;    
                // Only the first child is inspected, because the loop breaks after one step.
                foreach(Transform t2 in t) {
                    item = t2.GetComponent<Image>();
                    break;
                }
                
                if (item != null)
                {
                    Color c = item.color;
                    c.a = alpha;
                    item.color = c;
                }
                else
                {
                    Color c = item1.color;
                    c.a = 0.2f;
                    item1.color = c;
                }

            }

        }


        //######################################
        //  アイテムを使った後ボタンを使えるように
        //######################################
        private void UseItemButton()
        {

            // Re-enables a slot's button only when its first child carries an Image, so used or
            // empty slots keep the disabled state that OnItemUseN set.
            for (int i = 0; i < 3; i++)
            {
                Transform t = transform.Find("FadeGroup").Find("SetBox" + i);

                Image img = null;

                foreach (Transform t2 in t) {
                    img = t2.GetComponent<Image>();
                    break;
                }

              if (img != null)
                    SetActiveButtonById(i);
            }
        }



        //#################################
        //  1番目のアイテムを使う
        //#################################
        public void OnItemUse0() 
		{
			// Ignored outside STAT_GAME. UseBoxItem starts the cooldown and destroys the visual,
			// then every button is disabled until NoUseItem re-enables some. The network item is
			// chosen afterwards by finding the clone under SetBox0, and that lookup still succeeds
			// because Destroy is deferred to the end of the frame.
			if (m_gameControl.Status != GameControl.GameStatus.STAT_GAME)
			{
				return;
			}

            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap",false,false,1.0f); 
            UseBoxItem(0);
            SetActiveButton(false);

            // Clone names map to network items: ItemImageM1 → ITEM_SKIP, ItemImageM2 →
            // ITEM_SHOOTINGSTAR, ItemImageM3 → ITEM_METEOR. If nothing matches, nothing is sent. A
            // path in GameObject.Find matches a child of an object named SetBox0 among active
            // objects only.
            if (GameObject.Find("SetBox0/ItemImageM1(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_SKIP);                
            }
            else if (GameObject.Find("SetBox0/ItemImageM2(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_SHOOTINGSTAR);                   
            }
            else if (GameObject.Find("SetBox0/ItemImageM3(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_METEOR);                  
            }

        }

        //#################################
        //  2番目のアイテムを使う
        //#################################
        public void OnItemUse1() 
		{
			// Same sequence as OnItemUse0, for slot 1 and the clones under SetBox1.
			if (m_gameControl.Status != GameControl.GameStatus.STAT_GAME)
			{
				return;
			}
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap",false,false,1.0f); 
            UseBoxItem(1);
            SetActiveButton(false);
            

            if (GameObject.Find("SetBox1/ItemImageM1(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_SKIP);                
            }
            else if (GameObject.Find("SetBox1/ItemImageM2(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_SHOOTINGSTAR);                   
            }
            else if (GameObject.Find("SetBox1/ItemImageM3(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_METEOR);                  
            }
 
        }

        //#################################
        //  3番目のアイテムを使う
        //#################################
        public void OnItemUse2() 
		{
			// Same sequence as OnItemUse0, for slot 2 and the clones under SetBox2.
			if (m_gameControl.Status != GameControl.GameStatus.STAT_GAME)
			{
				return;
			}
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap",false,false,1.0f); 
            UseBoxItem(2);  
            SetActiveButton(false);
            

            if (GameObject.Find("SetBox2/ItemImageM1(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_SKIP);                
            }
            else if (GameObject.Find("SetBox2/ItemImageM2(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_SHOOTINGSTAR);                   
            }
            else if (GameObject.Find("SetBox2/ItemImageM3(Clone)"))
            {
              SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem(GameNetHandle.MULTIPLAYER_ITEM.ITEM_METEOR);                  
            }
        }



        //#################################
        //  停止ボタン
        //#################################
        public void OnStopButton() 
        {
            
        }

        //#################################
        //  ホームボタン
        //#################################
        public void OnHomeButton() 
		{
			// Time.timeScale is global and carries into the next scene, so it goes back to 1
			// before leaving. Both BGM tracks stop before FadeManager loads the Title scene.
			Time.timeScale = 1.0f;
            SingletonMonoBehaviour<SoundManager>.Instance.Play("button",false,false,1.0f);
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM", true); 
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGMRhythm", true); 
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.4f);
        }

        //#################################
        //  スタートボタン
        //#################################
        public void OnPlayButton() 
		{
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap",false,false,1.0f);
            // Resumes from the pause menu by hiding PauseGroup and restoring normal time.
            m_pauseGO.SetActive(false);
            Time.timeScale = 1.0f;
        }

        //#################################
        //  終わる
        //#################################
        public void OnBackButton() 
		{
            m_pauseGO.SetActive(false);
            // timeScale is restored before starting the coroutine, since any WaitForSeconds inside
            // it would not advance at timeScale 0.
            Time.timeScale = 1.0f;
            // Started by name on m_gameControl, so it runs on that component and needs a coroutine
            // method named OnGameOver there.
            m_gameControl.StartCoroutine("OnGameOver");
            // Each call adds exactly one failure, including calls made from OnApplicationPause.
            m_scoreControl.FailedCount++;
        }



        //#################################
        //  アイテムエリアのボタンをON/OFFにする
        //#################################
        void SetActiveButton(bool flg) 
        {
            // Sets interactable on ItemSetButton0..2 under FadeGroup; each of those objects must
            // exist and carry a Button.
            for (int i = 0; i < 3; i++) {
                Button btn = transform.Find ("FadeGroup").Find ("ItemSetButton" + i).GetComponent<Button> ();
                btn.interactable = flg;
            }
        }

        void SetActiveButtonById(int id)
        {
                // Turns on a single slot button; disabling is done for all three at once through
                // SetActiveButton(false).
                Button btn = transform.Find ("FadeGroup").Find ("ItemSetButton" + id).GetComponent<Button> ();
                btn.interactable = true;
        }

    }
}
