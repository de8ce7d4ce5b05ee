/*
 * Runs the whole game as one persistent controller. FixedUpdate drives a top-level mode (title,
 * menu, endless game or normal game), and each mode runs its own sub-state machine, stored per
 * mode in localmode. Slow steps such as scene loads, fades and UI dialogs are started with the
 * sub-state set to WAIT and the target stored in glmode_next; they resume when the callee invokes
 * GLModeNext. During play, touch input slides a tile into an adjacent BLANK cell of chipTbl while
 * the rabbit walks the routes the tiles expose, and public callbacks such as UsaChipNext,
 * ChipMoveEnd, ItemGet, AnimalGet and UsaFall let the tile, rabbit and pickup objects report back.
 * Endless mode chains randomly drawn maps on two alternating pages that scroll into view, and
 * normal mode plays 36 fixed stages scored by moves, time and stars, with progress kept in
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.SceneManagement;


/// <summary>
/// Start calls DontDestroyOnLoad on this object, so every field survives the title, menu and game
/// scene loads and must be reset explicitly between plays.
/// </summary>
public class GameMain : Singleton<GameMain> {

	/// <summary>
	/// Number of collectible animals: animal types run from 1 to animal_max, and type 0 is the
	/// default rabbit entry in the tables below.
	/// </summary>
	static int animal_max = 9;
	/// <summary>
	/// Count of normal stages. stageNo is 0-based, so valid normal stages are 0 to 35.
	/// </summary>
	static int stageMax_Normal = 36;

	/// <summary>
	/// Holds the endless-mode order of animal types 1 to 9 as a random permutation;
	/// animalEndlessCount walks it and it is reshuffled when used up.
	/// </summary>
	int[] AnimalEndlessTable = new int[animal_max];
	int animalEndlessCount;

	/// <summary>
	/// Touch selection state: 0 means nothing is picked, and 1 means p1st holds the picked tile and
	/// touchi1stPos the point where it was picked.
	/// </summary>
	int selectCnt;
	Chip p1st;
	Chip p2nd;
	Vector2 touchi1stPos;
	/// <summary>
	/// Counts the tiles that have finished their move since the last Swap; a value of 2 means the
	/// swap is done.
	/// </summary>
	int moveChipCnt;
	SceneGame sceneGame;
	bool timeUpFlag;
	GameObject gpGoal;
	/// <summary>
	/// Tile grid indexed [y, x], with y growing downward on screen. An entry is null while its tile
	/// is sliding.
	/// </summary>
	Chip[,] chipTbl;
	int mapW;
	int mapH;
	/// <summary>
	/// Grid geometry filled by MapSizeSet; chipSX and chipSY give the centre of cell (0,0) in
	/// gameRoot space.
	/// </summary>
	float chipW;
	float chipH;
	float chipSX;
	float chipSY;
	float mapStartX;
	float mapStartY;
	ENTER mapStartDir;
	/// <summary>
	/// Exit point half a cell outside the goal cell; MapGoalCheck compares the rabbit's position
	/// against it.
	/// </summary>
	Vector3 mapGoalPos;
	float mapGoalX;
	float mapGoalY;
	ENTER mapGoalDir;
	int mapSizeNow;
	int stageNo;
	GAMEMODESEL gameModeSel;
	/// <summary>
	/// Cursor into EndlessMapIndexList. MapDataEndlessGet refills the list when the cursor runs
	/// past its end.
	/// </summary>
	int endlessMapIndexCount;
	Transform pageRoot;
	/// <summary>
	/// The page transform that receives new tiles, the goal, the rabbit and effects. gameRoot_prev
	/// is the page being scrolled away in endless mode.
	/// </summary>
	Transform gameRoot;
	Transform gameRoot_prev;
	/// <summary>
	/// pageNextPos is where the incoming page is placed relative to the current one; pageMovePos is
	/// the opposite offset applied to the shared root to scroll it in.
	/// </summary>
	Vector3 pageNextPos;
	Vector3 pageMovePos;
	PageMove pageRootMove;
	PageMove pageMove0;
	PageMove pageMove1;
	/// <summary>
	/// Tells which page is gameRoot: 0 means pageMove0 and 1 means pageMove1.
	/// </summary>
	int pageN;
	Usa usa;
	int usaSpeed;
	float usaSpeedNow;
	[SerializeField]
	CameraAspect cameraAs;
	FlagManager flagManager;
	/// <summary>
	/// Set by InputMouse on each IDLE step while Fire1 is held; mousePos is the pointer in world
	/// space.
	/// </summary>
	bool mouseRep;
	Vector2 mousePos;
	MENUSTART menuStart;
	bool pauseEnableFlag;
	string sceneName;
	SCENE scenep;
	/// <summary>
	/// Running score of the current play, clamped to score_max by ScoreAdd.
	/// </summary>
	int score_data;
	int stageBonus;
	/// <summary>
	/// Number of swaps in the current stage; ResultNormalCalc compares it with the map's par turn
	/// count.
	/// </summary>
	int stageMoveCount;
	[SerializeField]
	Transform sndParent;
	SoundPlayer sndp;
	[SerializeField]
	Sprite[] sprNum;
	[SerializeField]
	Sprite[] sprAnimal;
	[SerializeField]
	Sprite[] sprAnimalShadow;
	[SerializeField]
	Sprite[] sprAnimalBack;
	float timeNow;
	TIMEMODE timeMode;
	[SerializeField]
	UIManager uiManager;
	[SerializeField]
	AdMan adMan;
	/// <summary>
	/// Flag number of an animal picked up in the current normal stage, or -1. It is committed to
	/// flagManager only when the stage is cleared.
	/// </summary>
	int animalGetFlagTmp;
	GAMENORMALNEXT resultNormalsel;
	/// <summary>
	/// Last stage-select page, at 12 stages per page.
	/// </summary>
	int seleceStageLastPage;

	/// <summary>
	/// Queue of MapDataEndless indices for the coming endless stages, filled in pairs by the
	/// MapdataEndlessRandom methods.
	/// </summary>
	List<int> EndlessMapIndexList = new List<int> ();

	/// <summary>
	/// Spawns a floating score number at pos on the current page. Eff_Time and Eff_Animal below
	/// follow the same pattern, and all three need gameRoot to have been set by PageInit.
	/// </summary>
	private void Eff_Score(int n,Vector3 pos){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pEffScore"));
		op.transform.parent = gameRoot;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = pos;

		EffMoji effmoji = op.GetComponent<EffMoji> ();
		effmoji.SetScore (n);
	}

	private void Eff_Time(int n,Vector3 pos){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pEffTime"));
		op.transform.parent = gameRoot;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = pos;

		EffMoji effmoji = op.GetComponent<EffMoji> ();
		effmoji.SetScore (n);
	}

	private void Eff_Animal(Vector3 pos){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pEffAnimal"));
		op.transform.parent = gameRoot;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = pos;
	}

	/// <summary>
	/// Fills AnimalEndlessTable with a random permutation of 1 to animal_max by drawing from a
	/// shrinking pool and removing each draw, so each type appears once per cycle. Also resets the
	/// cursor to the start.
	/// </summary>
	private void AnimalEndlessIni(){
		animalEndlessCount = 0;
		List<int> list = new List<int> ();

		for (int i = 0; i < animal_max; i++) {
			list.Add (i+1);
		}


		for (int i = 0; i < animal_max; i++) {
			// The int overload of Random.Range excludes its upper bound, so the index stays inside
			// the shrinking pool.
			int n = list [UnityEngine.Random.Range (0, list.Count)];
			list.Remove (n);
			AnimalEndlessTable [i] = n;
		}
	}


	/// <summary>
	/// Placement rule for one animal: the 1-based normal stage it appears on, its type, the unlock
	/// flag it sets, and the kind of extra condition.
	/// </summary>
	struct ANIMALPUTINFO
	{
		public int stage;
		public int animalType;
		public int flagNo;
		public ANIMALPUTTYPE type;
		public ANIMALPUTINFO(int _s,int _a,int _f,ANIMALPUTTYPE _t){
			stage = _s;
			animalType = _a;
			flagNo = _f;
			type = _t;
		}
	}

	/// <summary>
	/// NONE never places. NORMAL places while the animal's flag is unset. TypeA also needs a total
	/// of 99 stars, and TypeB needs 108 stars plus animals 1 to 8 (see AnimapPutNormalCheck).
	/// </summary>
	enum ANIMALPUTTYPE{
		NONE,
		NORMAL,
		TypeA,
		TypeB,
	}
	/// <summary>
	/// Indexed by animal type. Entry 0 has stage 0, which no normal stage matches, because the
	/// lookup compares against stageNo + 1.
	/// </summary>
	ANIMALPUTINFO[] animalPutInfo = new ANIMALPUTINFO[] {
		new ANIMALPUTINFO(0,0,0,ANIMALPUTTYPE.NONE),
		new ANIMALPUTINFO(5,1,1,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(10,2,2,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(15,3,3,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(20,4,4,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(25,5,5,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(30,6,6,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(35,7,7,ANIMALPUTTYPE.NORMAL),
		new ANIMALPUTINFO(34,8,8,ANIMALPUTTYPE.TypeA),
		new ANIMALPUTINFO(36,9,9,ANIMALPUTTYPE.TypeB),
	};

	/// <summary>
	/// Picture-book text per animal type, shown once that animal is unlocked. AnimalInfoStrNone
	/// below holds the hint text shown before then.
	/// </summary>
	string[] AnimalInfoStr = new string[]{
		"長い耳とつぶらな瞳、ふわふわ\nの毛並みが特徴の動物。\n見ているだけでも心が癒される\n可愛らしい存在！\n\n森のお散歩が大好きなうさっち\nだよ！",
		"トルコのアンカラ地方原産の\nウサギ。\nおとなしい性格でふわっふわの\nもふもふした毛並みが有名。\n特にヨーロッパでは大人気。\n\nエンドレスモードで取ると、タ\nイムが5秒追加されるよ。",
		"アフリカなどに生息する体長が\n30センチほどのキャット、で\nはなく、実はマングース科。\n毒をもったサソリだって食べち\nゃうほどの肉食系さ。\n\nエンドレスモードで取ると、タ\nイムが5秒追加されるよ。",
		"夜行性の鳥類で、可愛い見た目\nだけど肉食系の猛禽類。\n毛並みはけっこうモフモフして\nおり、最近は癒し系として人気\n急上昇。\n\nエンドレスモードで取ると、タ\nイムが8秒追加されるよ。",
		"性格は非常に穏やかで暖かいと\nころが大好き。\n寒いところが苦手で水辺が好き\nなので、冬場は温泉に好んで入\nるよ。\n\nエンドレスモードで取ると、タ\nイムが8秒追加されるよ。",
		"品種改良の末生まれた、耳が垂\nれた風貌が魅力的なウサギ。\nおとなしくて賢く、人懐っこい\n性格も人気の子。\n\n\nエンドレスモードで取ると、タ\nイムが10秒追加されるよ。",
		"コミュニケーションに声を使う\nという特徴を持ち、おしゃべり\nと物まねが大好きな鳥。\n大型の種は100歳を超える子\nもいるほどの長生きさん。\n\nエンドレスモードで取ると、タ\nイムが10秒追加されるよ。",
		"全身が柔らかい体毛で覆われた\nぬいぐるみのような姿で人気。\n二本足で立った姿の子が話題に\nなって、一躍大ブームになった\nんだ。\n\nエンドレスモードで取ると、タ\nイムが10秒追加されるよ。",
		"白と黒の色合いが特徴的。\n特に全身がまるまるとした形や\n、もふもふとしたその愛くるし\nい姿は、世界的な大人気！！\n\n\nエンドレスモードで取ると、タ\nイムが20秒追加されるよ。",
		"まんまるひよこのぴよち。\nスタンプも大人気！\n\n\n\n\nエンドレスモードで取ると、タ\nイムが30秒追加されるよ。",
	};

	string[] AnimalInfoStrNone = new string[]{
		"長い耳とつぶらな瞳、ふわふわ\nの毛並みが特徴の動物。\n見ているだけでも心が癒される\n可愛らしい存在！\n\n森のお散歩が大好きなうさっち\nだよ！",
		"ステージ5で出現するよ。\n\n毛玉のような姿が特徴的な子。",
		"ステージ10で出現するよ。\n\n後肢で立ち上がる姿が印象的。",
		"ステージ15で出現するよ。\n\n森の哲学者参上。",
		"ステージ20で出現するよ。\n\n別名、オニテンジクネズミ。",
		"ステージ25で出現するよ。\n\n垂れ耳が素敵。",
		"ステージ30で出現するよ。\n\nしゃべれる鳥類。",
		"ステージ35で出現するよ。\n\n二足直立の小熊猫。",
		"ある条件を達成すると\nステージ34で出現するよ。\n\n星の数に注目！",
		"ある条件を達成すると\nステージ36で出現するよ。\n\nノーマルモードを全て極めると\n登場だ！",
	};

	/// <summary>
	/// Display names per animal type. AnimalName_None hides types 8 and 9 until they are unlocked.
	/// </summary>
	string[] AnimalName = new string[]{
		"うさっち",
		"アンゴラウサギ",
		"ミーアキャット",
		"ふくろう",
		"カピバラ",
		"ロップイヤー",
		"オウム",
		"レッサーパンダ",
		"パンダ",
		"ぴよち",
	};

	string[] AnimalName_None = new string[]{
		"うさっち",
		"アンゴラウサギ",
		"ミーアキャット",
		"ふくろう",
		"カピバラ",
		"ロップイヤー",
		"オウム",
		"レッサーパンダ",
		"？？？？？",
		"？？？？？",
	};

	/// <summary>
	/// Endless stageNo values at which the rabbit speeds up by 10%. They are 0-based and are
	/// checked after the increment in MapNextInit.
	/// </summary>
	int[] usa_speedupStageTbl = new int[]{ 1, 2, 3, 4, 10, 15, 20, 25, 30, 35, 40, 45 };

	/// <summary>
	/// Sound effect resource names. Each position must match the SE enum value passed to SEPlay,
	/// and SoundInit registers the whole list with SoundPlayer.
	/// </summary>
	string[] soundDataName = new string[]{
		"se_maoudamashii_onepoint09",
		"se_maoudamashii_system07",
		"se_maoudamashii_system46",
		"seMapChip",
		"se_maoudamashii_magical08",
		"game_maoudamashii_9_jingle07",
		"seTimeUp",
		"se_maoudamashii_jingle12",
		"seOP0",
		"seFue",
		"game_maoudamashii_9_jingle09",
		"se_maoudamashii_onepoint12",
		"se_maoudamashii_onepoint17",
	};

	/// <summary>
	/// BGM resource names, indexed by (int)BGM in BGMPlay.
	/// </summary>
	string[] soundPBGMName = new string[]{
		"bgmGame0",
		"bgmMenu",
		"bgmTitle",
		"bgmEnding",
	};

	/// <summary>
	/// Endless high-score table, ordered from the best score at index 0 downward.
	/// </summary>
	RANKINGDATA[] rankingData = new RANKINGDATA[(int)SCORE.MAX];
	/// <summary>
	/// Upper clamp for score_data, applied in ScoreAdd and ResultNormalCalc.
	/// </summary>
	int score_max = 999999999;
	SCORENORMAL[] scoreNormal = new SCORENORMAL[stageMax_Normal];


	/// <summary>
	/// Returns false when the flat cell index n (y * mapSize + x) is the map's start or goal cell.
	/// For example, on a 4x4 map with the start at (0,2), n = 8 is rejected.
	/// </summary>
	bool StartGoalCheck( MAPDATA md,int n){
		int no = md.evStart.y * md.mapSize + md.evStart.x;
		if (n == no) {
			return false;
		}

		no = md.evGoal.y * md.mapSize + md.evGoal.x;
		if (n == no) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Places the next animal from AnimalEndlessTable, but only if the player has already unlocked
	/// it in normal mode, then places one endless score item. Both go on random path tiles that are
	/// neither start nor goal. They never share a tile, because the animal's cell is removed from
	/// the candidates first. The cursor advances even when the animal is skipped.
	/// </summary>
	private void AnimalPutEndless(MAPDATA md){
		// Reshuffles once all nine animals have been offered.
		if (animalEndlessCount >= animal_max) {
			AnimalEndlessIni ();

		}

		bool putAnimal;
		if (flagManager.FlagGet (animalPutInfo [AnimalEndlessTable [animalEndlessCount]].flagNo) == false) {
			putAnimal = false;
		} else {
			putAnimal = true;
		}

		List<int> list = new List<int> ();
		// Candidates are collected by grid position n, and the tile type is read through
		// mapDataShuffle exactly as ChipTblEndlessInit does. This makes n match the tile actually
		// built at that cell.
		int count = md.mapSize * md.mapSize;
		for (int n = 0; n < count; n++) {
			// Only the nine path tile types listed qualify; any other type is skipped.
			switch (( CHIPTYPE)md.mapData[md.mapDataShuffle[n]]) {
				case CHIPTYPE.SV:
				case CHIPTYPE.SH:
				case CHIPTYPE.LLT:
				case CHIPTYPE.LRT:
				case CHIPTYPE.LRB:
				case CHIPTYPE.LLB:
				case CHIPTYPE.C:
				case CHIPTYPE.L2L:
				case CHIPTYPE.L2R:
					if ( StartGoalCheck( md ,n) ) {
						list.Add (n);
					}
				break;
			}
		}

		int no;
		int y;
		int x;

		if (putAnimal) {
			no = list [UnityEngine.Random.Range (0, list.Count)];
			// Converts the flat index back to grid coordinates. For example, no = 9 on a 4-wide
			// map gives y = 2 and x = 1.
			y = no / md.mapSize;
			x = no - y * md.mapSize;

			AnimalInit (AnimalEndlessTable [animalEndlessCount], x, y);
			list.Remove (no);
		}

		animalEndlessCount++;

		// Guards the case where no candidate cell is left.
		if (list.Count > 0) {
			no = list [UnityEngine.Random.Range (0, list.Count)];
			y = no / md.mapSize;
			x = no - y * md.mapSize;

			ItemOne (x, y,ITEMTYPE.SCOREENDLESS);
		}
	}

	/// <summary>
	/// Handles one step of tile input and returns 1 when a swap has started. Picking takes two
	/// steps. The first touch over a selectable tile stores it in p1st. On later held steps, either
	/// the pointer is on a different tile, which must be in the same row or column, adjacent, off
	/// the rabbit's cell and paired with a BLANK, or it is still on p1st and ChipDragCheck picks
	/// the neighbour by drag direction. Releasing the button or pointing at empty space drops the
	/// selection.
	/// </summary>
	private int ChipManager(){
		int ret = 0;

		if (mouseRep) {
			Collider2D col = Physics2D.OverlapPoint (mousePos);
			// Pointing at nothing cancels the selection; a collider with another tag leaves it
			// unchanged.
			if (col == null) {
				selectCnt = 0;
			} else if (col.gameObject.tag == "Chip") {
				switch (selectCnt) {
					case 0:
						{
							Chip cp = col.gameObject.GetComponent<Chip>();
							if( ChipSelectCheck( cp ) ){
								p1st = cp;
								selectCnt=1;
								touchi1stPos = mousePos;
							}
						}

					break;
					case 1: {
						// The rabbit may have walked onto the picked tile since it was selected.
						if(RideCheck( p1st ) == false){
							selectCnt = 0;
							break;
						}

						Chip cp = col.gameObject.GetComponent<Chip> ();

						if (cp != p1st) {
							if( RideCheck( cp ) == false )
							{
								selectCnt = 0;
							}
							else
							if (cp.x != p1st.x && cp.y != p1st.y) {
								selectCnt = 0;
							} else if (ChipTonariCheck (p1st, cp) == false) {
								selectCnt = 0;
							} else if (ChipTypeMoveCheck (p1st, cp) == false) {
								selectCnt = 0;
							}else{
								p2nd = cp;
								ChipSwap ();
								ret = 1;
							}
						} else {
							// The pointer is still on the picked tile, so the motion is treated as
							// a drag and ChipDragCheck fills p2nd.
							if (ChipDragCheck ()) {
								ChipSwap ();
								ret = 1;
							}
						}
						
					}
					break;

				}
			}
		}else{
			selectCnt = 0;
		}

		return ret;
	}


	/// <summary>
	/// A tile can be picked only if the rabbit is not on it and it is not BLANK, so p1st is never a
	/// BLANK tile.
	/// </summary>
	bool ChipSelectCheck(Chip cp){
		if ( RideCheck (cp) == false) {
			return false;
		}

		if (cp.chipType == CHIPTYPE.BLANK) {
			return false;
		}
		
		return true;
	}



	/// <summary>
	/// Returns false when cp sits on the grid cell the rabbit's current route points at. Tiles
	/// under the rabbit must not move.
	/// </summary>
	bool RideCheck( Chip cp ){
		ROUTE route = usa.RouteGet ();

		if (cp.x == route.x && cp.y == route.y) {
			return false;
		}

		return true;
	}


	/// <summary>
	/// Requires one of the two tiles to be BLANK, so every swap slides a tile into the empty cell.
	/// </summary>
	bool ChipTypeMoveCheck(Chip ca,Chip cb){
		if (ca.chipType == CHIPTYPE.BLANK) {
			return true;
		}

		if (cb.chipType == CHIPTYPE.BLANK) {
			return true;
		}

		return false;
	}


	

	/// <summary>
	/// Returns true for orthogonal neighbours at distance 1 along a shared row or column, and also
	/// for distance 0. Everything else, including diagonals, is false.
	/// </summary>
	bool ChipTonariCheck(Chip a,Chip b){
		if (a.x == b.x) {
			int no = a.y - b.y;
			if (no < 0) {
				no *= -1;
			}

			if (no > 1) {
				return false;
			}else{
				return true;
			}
		}

		if (a.y == b.y) {
			int no = a.x - b.x;
			if (no < 0) {
				no *= -1;
			}
			
			if (no > 1) {
				return false;
			}else{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Starts the animated exchange. Both grid slots are cleared first, so UsaChipNext treats them
	/// as blocked while the tiles slide, and moveChipCnt restarts. Each chip is sent to the other's
	/// cell, and ChipMoveEnd later stores each one back in chipTbl at its own coordinates.
	/// </summary>
	void Swap(Chip a,Chip b){
		int ax;
		int ay;
		int bx;
		int by;

		ax = a.x;
		ay = a.y;
		bx = b.x;
		by = b.y;

		chipTbl [ay, ax] = null;
		chipTbl [by, bx] = null;

		moveChipCnt = 0;

		a.MoveSet (bx, by);
		b.MoveSet (ax, ay);
	}

	/// <summary>
	/// Completes a valid selection: it swaps p1st and p2nd, clears the selection, counts the move
	/// for the normal-mode move bonus and plays the tile sound.
	/// </summary>
	void ChipSwap(){

		Swap (p1st,p2nd);
		p1st = null;
		p2nd = null;
		selectCnt = 0;

		stageMoveCount++;

		SEPlay (SE.MAPCHIP);
	}

	/// <summary>
	/// Public callback for a tile that has finished sliding. It re-registers the tile in chipTbl at
	/// cp.x, cp.y and counts the arrival.
	/// </summary>
	public void ChipMoveEnd(Chip cp){
		chipTbl [cp.y, cp.x] = cp;
		moveChipCnt++;
	}


	/// <summary>
	/// Reports true once both swapped tiles have reported back; the state machines then return from
	/// CHIPMOVE to IDLE.
	/// </summary>
	bool ChipMoveMan(){
		if (moveChipCnt >= 2) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Drops any selection and lets the held tiles reset themselves. It runs before the rabbit is
	/// stopped and before teardown.
	/// </summary>
	void ChipReset(){
		selectCnt = 0;

		if (p1st != null) {
			p1st.ChipReset ();
		}

		if (p2nd != null) {
			p2nd.ChipReset ();
		}
	}



	/// <summary>
	/// Destroys every child of tr. Unity's Destroy takes effect at the end of the frame, so the
	/// child list can be enumerated while its members are being destroyed.
	/// </summary>
	public void ChildDestroy(Transform tr){
		foreach ( Transform child in tr) {
			Destroy (child.gameObject);
		}
	}



	/// <summary>
	/// Turns a drag that started on p1st into a neighbouring BLANK tile and stores it in p2nd;
	/// drags shorter than 0.2 world units are ignored. Atan2 is called with (dx, dy), so the angle
	/// is measured from straight up with clockwise positive. Within 30° of up gives T, 30° to 120°
	/// to the right gives R, the same span to the left gives L, and the rest gives B. For example,
	/// a drag of (0.3, 0.3) gives about 0.785 rad, which is below 2.094, so the result is R and the
	/// target is column p1st.x + 1.
	/// </summary>
	bool ChipDragCheck(){
		float dragLen = Vector3.Distance (touchi1stPos, mousePos);
		if (dragLen < 0.2f) {
			return false;
		}

		float rad = Mathf.Atan2 (mousePos.x - touchi1stPos.x, mousePos.y - touchi1stPos.y);

		ENTER dir;
		if (rad >= 0f) {
			if (rad < Mathf.PI / 6f) {
				dir = ENTER.T;
			} else if (rad < (Mathf.PI / 6f) * 4) {
				dir = ENTER.R;
			} else {
				dir = ENTER.B;
			}
		} else {
			if (rad > -Mathf.PI / 6f) {
				dir = ENTER.T;
			} else if (rad > -(Mathf.PI / 6f) * 4) {
				dir = ENTER.L;
			} else {
				dir = ENTER.B;
			}
		}

		Vector2 vec;
		vec.x = 0;
		vec.y = 0;

		switch (dir) {
		case ENTER.L:
		default:
			// An upward drag (T) maps to y - 1, because grid rows increase downward.
			vec.x = p1st.x - 1;
			vec.y = p1st.y;
			break;
		case ENTER.T:
			vec.x = p1st.x;
			vec.y = p1st.y - 1;
			break;
		case ENTER.R:
			vec.x = p1st.x + 1;
			vec.y = p1st.y;
			break;
		case ENTER.B:
			vec.x = p1st.x;
			vec.y = p1st.y + 1;
			break;
		}

		// Targets outside the current map size are rejected before the table lookup.
		if (vec.x < 0 || (int)vec.x >= mapSizeNow || vec.y < 0 || (int)vec.y >= mapSizeNow) {
			return false;
		}

		Chip cp = chipTbl [(int)vec.y, (int)vec.x];
		if (cp.chipType != CHIPTYPE.BLANK) {
			return false;
		}

		if (RideCheck (cp) == false) {
			return false;
		}

		p2nd = cp;
		return true;
	}

	/// <summary>
	/// Grid step per ENTER value: row (int)dir holds {dx, dy}. UsaChipNext uses it to find the next
	/// cell.
	/// </summary>
	int[,] dirTbl = new int[,] { { 1, 0 }, { 0, 1 }, { -1, 0 }, { 0, -1 } };

	/// <summary>
	/// Sub-states of endless play. INIT is 0, which GameModeSet writes on entry, and WAIT parks the
	/// machine until a callback calls GLModeNext.
	/// </summary>
	enum MODEGAMEENDLESS{
		INIT,
		FIN,
		STARTINIT,
		IDLE,
		CHIPMOVE,
		GAMEGOALINIT,
		NEXTINIT,
		NEXTMAPINEND,
		GAMEOVERINIT,
		GAMEOVERINIT2,
		GAMEOVERDLGINIT,
		RESULTINIT,
		RETRYFOUT,
		RETRYFEND,
		FOUT,
		END,
		WAIT
	}

	/// <summary>
	/// Runs one step of endless play and returns 1 once the scene has been torn down, so
	/// FixedUpdate can go back to the menu. INIT loads SceneGame; FIN builds the pages, UI, score,
	/// first map and timer; STARTINIT runs the countdown that calls UsaStart; IDLE and CHIPMOVE
	/// handle input and the clock. Reaching the goal goes through GAMEGOALINIT, NEXTINIT and
	/// NEXTMAPINEND to scroll to the next map. Time-out or a fall leads to GAMEOVERINIT and the
	/// result screen, then to a retry or a fade-out.
	/// </summary>
	int ModeGameEndless(){
		int ret = 0;
		switch ((MODEGAMEENDLESS)(GLModeGet ())) {
		case MODEGAMEENDLESS.INIT:

			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			SceneLoad ("SceneGame", (int)MODEGAMEENDLESS.FIN);
			break;
		case MODEGAMEENDLESS.FIN:
			BGMPlay (BGM.GAME0);
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			GLModeNextSet ((int)MODEGAMEENDLESS.STARTINIT);
			// scenep is the scene that SceneLoad_co stored before it called GLModeNext.
			sceneGame = (SceneGame)scenep;
			PageInit (sceneGame);


			uiManager.UIGameInit (UIGAMEINIT.ENDLESS);
			ScoreInit ();
			// The map is built after PageInit, because the new tiles are parented to the gameRoot
			// it supplies.
			MapEndlessInit ();
			TimeInit ();


			uiManager.FadeBlackIn (GLModeNext, 30);
			break;
		case MODEGAMEENDLESS.STARTINIT:
			uiManager.UIStartInit (3, UsaStart);
			GLModeSet ((int)MODEGAMEENDLESS.IDLE);
			PuseEnable (true);
			break;
		case MODEGAMEENDLESS.IDLE:
			InputMouse ();
			// The clock is checked before input, so a time-out in the same step takes priority
			// over a swap.
			if (TimeManager () != 0) {
				GLModeSet ((int)MODEGAMEENDLESS.GAMEOVERINIT);
			} else if (ChipManager () != 0) {
				GLModeSet ((int)MODEGAMEENDLESS.CHIPMOVE);
			}
			break;
		case MODEGAMEENDLESS.CHIPMOVE:
			// Input is not read while tiles slide, but the clock keeps running.
			if (TimeManager () != 0) {
				GLModeSet ((int)MODEGAMEENDLESS.GAMEOVERINIT);
			} else if (ChipMoveMan () == true) {
				GLModeSet ((int)MODEGAMEENDLESS.IDLE);
			}
			break;
		case MODEGAMEENDLESS.GAMEGOALINIT:
			TimeStop ();
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			GLModeNextSet ((int)MODEGAMEENDLESS.NEXTINIT);
			uiManager.UIStageClearInit (GLModeNext, true);
			SEPlay (SE.NEXT);
			break;
		case MODEGAMEENDLESS.NEXTINIT:
			// Adds the clear bonus before MapNextInit increments stageNo, so clearing endless
			// stage 3 adds 30000.
			ScoreEndlessStageBonus ();
			MapNextInit ();

			GLModeNextSet ((int)MODEGAMEENDLESS.NEXTMAPINEND);
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			// The completion callback of the page scroll moves on to NEXTMAPINEND.
			PageMoveStart (GLModeNext);
			break;
		case MODEGAMEENDLESS.NEXTMAPINEND:
			// Once the scroll is over, the old page's contents are removed and a start marker is
			// placed before the countdown restarts.
			PageOldEnd ();
			StartKanbanInit ();
			GLModeSet ((int)MODEGAMEENDLESS.STARTINIT);
			break;
		case MODEGAMEENDLESS.GAMEOVERINIT:
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);

			GLModeNextSet ((int)MODEGAMEENDLESS.GAMEOVERINIT2);
			// The BGM fade gets GLModeNext as its completion callback.
			BGMFadeOut (4, GLModeNext);


			break;
		case MODEGAMEENDLESS.GAMEOVERINIT2:
			TimeNormal ();
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			GLModeNextSet ((int)MODEGAMEENDLESS.RESULTINIT);
			usa.UsaStop ();
			uiManager.UIGameOverInit (GLModeNext, timeUpFlag);
			SEPlay (SE.GAMEOVER);
			break;

		case MODEGAMEENDLESS.RESULTINIT:
			adMan.PopupOnCnt (3);
			SEPlay (SE.RESULT);
			ResultEndlessInit ();
			break;
		case MODEGAMEENDLESS.RETRYFOUT:
			BGMFadeOut (8, null);
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			GLModeNextSet ((int)MODEGAMEENDLESS.RETRYFEND);
			uiManager.FadeBlackOut (GLModeNext, 30);
			break;
		case MODEGAMEENDLESS.RETRYFEND:
			RetryFoutEndlessEnd ();
			break;
		case MODEGAMEENDLESS.FOUT:
			BGMFadeOut (8, null);
			GLModeSet ((int)MODEGAMEENDLESS.WAIT);
			GLModeNextSet ((int)MODEGAMEENDLESS.END);
			uiManager.FadeBlackOut (GLModeNext, 30);
			break;
		case MODEGAMEENDLESS.END:
			TimeNormal ();
			// The scene is torn down before returning 1, so the menu mode starts with no game
			// scene loaded.
			SceneEnd ();
			ret = 1;
			break;
		}

		return ret;
	}   

	/// <summary>
	/// Public UI entry that quits endless play. It is accepted only while the sub-state is IDLE, so
	/// it has no effect during the countdown, tile moves or result screens.
	/// </summary>
	public void GameEndButtun(){
		if (GLModeGet () == (int)MODEGAMEENDLESS.IDLE) {
			GLModeSet ((int)MODEGAMEENDLESS.FOUT);
		}
	}


	/// <summary>
	/// Adds the final stage bonus (stage × 10000) to the running score, then inserts the total into
	/// the ranking with the reached stage as its level. It shows the result screen and saves. For
	/// example, stageNo 4 with 120000 points gives a 50000 bonus and a ranked total of 170000.
	/// </summary>
	void ResultEndlessInit(){
		GLModeSet ((int)MODEGAMEENDLESS.WAIT);
		GLModeNextSet ((int)MODEGAMEENDLESS.FOUT);

		int prevScore = score_data;

		BonusCalc ();
		score_data += stageBonus;
		int rankNo = ScoreRankSet (score_data, StageNoGet ());

		// Read after ScoreRankSet, so a new best score is shown as the high score.
		int highScore = rankingData [0].score;


		uiManager.UIResultEndless(prevScore,highScore,StageNoGet(),stageBonus,rankNo,GLModeNext,RetryEndlessIni);

		DataSave ();
	}

	/// <summary>
	/// Passed to the result screen as its retry action.
	/// </summary>
	void RetryEndlessIni(){
		GLModeSet ((int)MODEGAMEENDLESS.RETRYFOUT);
	}

	/// <summary>
	/// Clears the current run's selection, pages, rabbit, goal and UI children, then reruns FIN
	/// without reloading the scene.
	/// </summary>
	void RetryFoutEndlessEnd(){
		ChipReset ();
		PageEnd ();
		UsaEnd ();
		GoalRetryEnd ();
		uiManager.ChildDestroy ();
		GLModeSet ((int)MODEGAMEENDLESS.FIN);
	}



	/// <summary>
	/// 1-based stage number for display and scoring, capped at 99. For example, stageNo 0 gives 1
	/// and stageNo 120 gives 99.
	/// </summary>
	int StageNoGet(){
		int count = stageNo + 1;
		if (count > 99) {
			count = 99;
		}

		return count;
	}




	/// <summary>
	/// Returns true when the rabbit is within 0.04 units of mapGoalPos, the exit edge of the goal
	/// cell.
	/// </summary>
	bool MapGoalCheck(Vector3 usaPos){
		float len = Vector3.Distance (mapGoalPos, usaPos);

		if (len < 0f) {
			len *= -1f;
		}


		if (len < 0.04f) {
			return true;
		}

		return false;
	}


	/// <summary>
	/// Creates the goal prefab named by pname and stores it in gpGoal. Two positions come from the
	/// goal cell's centre: mapGoalPos, half a cell out along nd[dir], and the prefab position, one
	/// full cell out. On a 4x4 map, cell (3,1) has its centre at (1.44, 0.48); with a direction row
	/// of {1,0}, mapGoalPos is (1.92, 0.48) and the goal object sits at (2.40, 0.48). The
	/// parameters shadow the fields of the same name, so the mapGoalX and mapGoalY fields are not
	/// changed here.
	/// </summary>
	void GoalInit(float mapGoalX,float mapGoalY,ENTER mapGoalDir,string pname){
		GameObject op = (GameObject)Instantiate (Resources.Load (pname));

		gpGoal = op;

		float px = chipSX + chipW * mapGoalX;
		// Rows run downward, so y is subtracted from the top row's centre.
		float py = chipSY - chipH * mapGoalY;

		float[,] nd = new float[,] {
			{  1,  0 },
			{  0,  1 },
			{ -1,  0 },
			{  0, -1 },
		};
		mapGoalPos = new Vector3 (px + (chipW / 2.0f) * nd [(int)mapGoalDir, 0],
			py + (chipW / 2.0f) * nd [(int)mapGoalDir, 1],0);

		px = px + chipW * nd [(int)mapGoalDir, 0];
		py = py + chipH * nd [(int)mapGoalDir, 1];

		GoalSet (gameRoot, px, py);
	}

	void GoalInit_Endress(float mapGoalX,float mapGoalY,ENTER mapGoalDir){
		GoalInit (mapGoalX, mapGoalY, mapGoalDir, "pGoalNext");
	}

	void GoalInit_Normal(float mapGoalX,float mapGoalY,ENTER mapGoalDir){
		GoalInit (mapGoalX, mapGoalY, mapGoalDir,"pGoal");
	}

	void GoalSet( Transform oya,float x,float y){
		gpGoal.transform.parent = oya;
		gpGoal.transform.localScale = Vector3.one;
		gpGoal.transform.localPosition = new Vector3 (x,y,0);
	}

	/// <summary>
	/// Destroys the goal object. It runs before the next endless map creates a new one, and on
	/// retry or cleanup.
	/// </summary>
	void GoalRetryEnd(){
		Destroy (gpGoal);

	}





	/// <summary>
	/// Sets the grid size and a geometry that centres the grid on gameRoot's origin, and allocates
	/// a fresh chipTbl. For a 4x4 grid, chipSX = 4 × 0.96 / -2 + 0.48 = -1.44 and chipSY = 1.44, so
	/// cell (0,0) is at the top left.
	/// </summary>
	void MapSizeSet(int w,int h){
		mapW = w;
		mapH = h;

		chipW = 0.96f;
		chipH = 0.96f;

		chipSX = mapW * chipW / -2f + chipW / 2f;
		chipSY = mapH * chipH / 2f - chipH / 2f;

		chipTbl = new Chip[ h , w  ];
	}

	/// <summary>
	/// Builds one tile per cell from the endless prefab set, reading the type through
	/// mapDataShuffle so that cell (x,y) gets data[shuffle[y * mapW + x]]. It then records the
	/// start cell and places the goal and the frame. MapSizeSet and a current gameRoot must already
	/// be in place.
	/// </summary>
	void ChipTblEndlessInit(MAPDATA md){
		int[] shuffle = md.mapDataShuffle;
		int[] data = md.mapData;

		for (int y = 0; y < mapH; y++) {
			for (int x = 0; x < mapW; x++) {
				int no = y * mapW + x;

				int type = data [ shuffle[ no ] ];

				Chip cp = ChipLoad ((CHIPTYPE)type);
				cp.PosSet (gameRoot, chipSX,chipSY,x,y);
				chipTbl [ y, x ] = cp;
			}
		}


		mapStartX = md.evStart.x;
		mapStartY = md.evStart.y;
		mapStartDir = ENTER.L;

		GoalInit_Endress (md.evGoal.x, md.evGoal.y, ENTER.L);
		sceneGame.WakuPut (gameRoot, mapW);
	}

	/// <summary>
	/// chipPrefabName is indexed by (int)CHIPTYPE.
	/// </summary>
	Chip ChipLoad(CHIPTYPE ct){
		GameObject op = (GameObject)Instantiate (Resources.Load (chipPrefabName [(int)ct]));
		Chip cp = op.GetComponent<Chip> ();
		return cp;
	}

	/// <summary>
	/// Sets up the first endless map. The order matters. MapSizeSet allocates chipTbl and the
	/// geometry before any tiles are built, the index list is drawn before MapDataEndlessGet reads
	/// it, and the rabbit is created before AnimalPutEndless, whose animals and items target
	/// usa.gameObject.
	/// </summary>
	void MapEndlessInit(){

		// Endless maps are fixed at 4x4 here, so the switch below picks the medium camera size.
		mapSizeNow = 4;

		int maph = mapSizeNow;
		int mapw = mapSizeNow;

		switch( mapSizeNow ){
		case 3:
			CameraAs (CameraAspect.SIZE.S);
			break;
		case 4:
			CameraAs (CameraAspect.SIZE.M);
			break;
		case 5:
			CameraAs (CameraAspect.SIZE.L);
			break;
		}

		mapStartX = 0;
		mapStartY = 0;
		mapStartDir = ENTER.T;

		stageNo = 0;

		MapSizeSet (mapw,maph);

		MapdataEndlessRandom1st ();
		AnimalEndlessIni ();

		MAPDATA md = MapDataEndlessGet ();

		ChipTblEndlessInit (md);
		UsaEndlessInit (mapStartX, mapStartY,mapStartDir);

		uiManager.StageSet (StageNoGet ());
		sceneGame.MapMake (md);

		AnimalPutEndless (md);

		StartKanbanInit();
	}

	/// <summary>
	/// Prepares the next endless map on the other page. It destroys the old goal and switches
	/// gameRoot with PageInc based on the rabbit's heading. It then advances stageNo and the map
	/// cursor and sets the start cell from that heading and the goal row or column; for example,
	/// heading R with mapW 4 puts the start at x = 3. chipTbl is not reallocated, so the new tiles
	/// overwrite its entries while the old objects stay on gameRoot_prev until PageOldEnd.
	/// </summary>
	void MapNextInit(){
		GoalRetryEnd ();


		ENTER eDir = usa.DirGet ();

		PageInc (eDir);

		stageNo++;

		endlessMapIndexCount++;
		switch (eDir) {
		case ENTER.L:
			mapStartX = 0;
			mapStartY = mapGoalY;
			break;
		case ENTER.T:
			mapStartX = mapGoalX;
			mapStartY = 0;
			break;
		case ENTER.R:
			mapStartX = mapW - 1;
			mapStartY = mapGoalY;
			break;
		case ENTER.B:
			mapStartX = mapGoalX;
			mapStartY = mapH - 1;
			break;
  
		}

		mapStartDir = eDir;

		MAPDATA md = MapDataEndlessGet ();

		ChipTblEndlessInit (md);

		// The goal graphic on the new map appears after a short delay, through BGGoalput.
		BGGoalput (md);

		// Moves the rabbit onto the new page at the start cell.
		usa.OyaPageInc(gameRoot,mapStartX,mapStartY);
		
		// Runs after stageNo++, so the table is checked against the new 0-based stage.
		UsaSpeedUp();

		uiManager.StageSet (StageNoGet ());

		AnimalPutEndless (md);
	}

	/// <summary>
	/// Returns the map at the cursor, refilling the list first when it is used up. The first list
	/// holds 10 maps and later lists hold 32, until stageNo reaches 74, after which refills hold 16
	/// harder maps. Stages 0 to 9 use the first list, the refill at stageNo 10 covers 10 to 41, the
	/// one at 42 covers 42 to 73, and the hard pools start at 74.
	/// </summary>
	MAPDATA MapDataEndlessGet()
	{
		if (endlessMapIndexCount >= EndlessMapIndexList.Count) {
			if (stageNo < 74) {
				MapdataEndlessRandom ();
			}else{
				MapdataEndlessRandomHard ();
			}
		}

		int index = EndlessMapIndexList [endlessMapIndexCount];

		MAPDATA data = MapDataEndless [ index ];

		return data;
	}


	/// <summary>
	/// Draws 5 maps from indices 0 to 11 and 5 from 36 to 47, without repeats. They are
	/// interleaved, so stages alternate between the two ranges, starting with the 0 to 11 range.
	/// </summary>
	void MapdataEndlessRandom1st(){
		int page0 = 36;

		endlessMapIndexCount = 0;

		EndlessMapIndexList.Clear ();
		int count, no;
		List<int> listCount= new List<int>();
		List<int> listNo= new List<int>();
		for (int i = 0; i < 12; i++) {
			listNo.Add (i);
			listCount.Add (page0 + i);
		}

		for (int i = 0; i < 5; i++) {

			count = listCount[ UnityEngine.Random.Range (0, listCount.Count) ];
			listCount.Remove (count);

			no = listNo[ UnityEngine.Random.Range (0, listNo.Count) ];
			listNo.Remove (no);

			EndlessMapIndexList.Add (no);

			EndlessMapIndexList.Add (count);
		}
	}

	/// <summary>
	/// Same scheme with 16 draws each from 12 to 27 and from 48 to 63, giving 32 maps.
	/// </summary>
	void MapdataEndlessRandom(){
		endlessMapIndexCount = 0;

		List<int> listCount= new List<int>();
		List<int> listNo= new List<int>();

		int page1_0 = 12;
		int page2_0 = 48;

		for (int i = 0; i < 16; i++) {
			listNo.Add (i + page1_0);
			listCount.Add (i + page2_0);
		}

		EndlessMapIndexList.Clear ();


		int count, no;
		for (int i = 0; i < 16; i++) {

			count = listCount[ UnityEngine.Random.Range (0, listCount.Count) ];
			listCount.Remove (count);

			no = listNo[ UnityEngine.Random.Range (0, listNo.Count) ];
			listNo.Remove (no);

			EndlessMapIndexList.Add (no);

			EndlessMapIndexList.Add (count);
		}
	}

	/// <summary>
	/// Same scheme with 8 draws each from 28 to 35 and from 64 to 71, giving 16 maps.
	/// </summary>
	void MapdataEndlessRandomHard(){
		endlessMapIndexCount = 0;

		List<int> listCount= new List<int>();
		List<int> listNo= new List<int>();

		int page1_0 = 28;
		int page2_0 = 64;

		for (int i = 0; i < 8; i++) {
			listNo.Add (i + page1_0);
			listCount.Add (i + page2_0);
		}

		EndlessMapIndexList.Clear ();


		int count, no;
		for (int i = 0; i < 8; i++) {

			count = listCount[ UnityEngine.Random.Range (0, listCount.Count) ];
			listCount.Remove (count);

			no = listNo[ UnityEngine.Random.Range (0, listNo.Count) ];
			listNo.Remove (no);

			EndlessMapIndexList.Add (no);

			EndlessMapIndexList.Add (count);
		}
	}

		/// <summary>
		/// The coroutine is started by its string name, so it must keep the name bgmaoput_co.
		/// </summary>
		void BGGoalput(MAPDATA md){
		StartCoroutine ("bgmaoput_co",md);
	}


	/// <summary>
	/// WaitForSeconds uses scaled time, so this 0.8 s delay is stretched while paused and shortened
	/// under SpeedUp.
	/// </summary>
	IEnumerator bgmaoput_co(MAPDATA md){
		yield return new WaitForSeconds (0.8f);

		sceneGame.GoalPut (md);
	}






	/// <summary>
	/// Takes the page transforms from the freshly loaded scene and makes pageMove0 the active
	/// gameRoot.
	/// </summary>
	void PageInit(SceneGame sceneGame){
		

		pageRoot = sceneGame.pageRoot;
		pageRootMove = sceneGame.pageRootMove;
		pageMove0 = sceneGame.pageMove0;
		pageMove1 = sceneGame.pageMove1;

		gameRoot = pageMove0.transform;

		pageN = 0;
	}
	void PageReset(){
		pageRoot.localPosition = Vector3.zero;
		pageN = 0;
		gameRoot = pageMove0.transform;
		gameRoot.localPosition = Vector3.zero;
	}
	/// <summary>
	/// Flips to the other page and places it next to the current one, ready to be scrolled in. The
	/// offset is one map width across (chipW × mapW) or one map height vertically; for a 4x4 map
	/// both are 3.84. L places the new page at +px, R at -px, T at -py and B at +py. pageMovePos
	/// holds the opposite offset, which PageMoveStart later applies to the shared root.
	/// </summary>
	void PageInc(ENTER dir){
		pageN++;
		if (pageN > 1) {
			pageN = 0;
		}


		gameRoot_prev = gameRoot;

		Vector3 pos;
		if (pageN == 0) {
			pos = pageMove1.transform.localPosition;
			gameRoot = pageMove0.transform;
		} else {
			pos = pageMove0.transform.localPosition;
			gameRoot = pageMove1.transform;
		}

		float px = chipW * mapW / 2f +  chipW * mapW / 2f;
		float py = chipH * mapW / 2f +  chipH * mapH / 2f;

		switch (dir) {
		case ENTER.L:
			py = 0;
			break;
		case ENTER.T:
			px = 0;
			py *= -1;
			break;
		case ENTER.R:
			px *= -1;
			py = 0;
			break;
		case ENTER.B:
			px = 0;
			break;
		}

		pageNextPos = new Vector3 (px, py, 0);
		pageMovePos = new Vector3 (-px, -py, 0);

		gameRoot.localPosition = pos + pageNextPos;

	}

	/// <summary>
	/// Moves pageRootMove by pageMovePos, which brings the new page to where the old one was; del
	/// fires on arrival.
	/// </summary>
	void PageMoveStart(delegateStd del){
		pageRootMove.Move (pageMovePos, 4f, del);	
	}

	/// <summary>
	/// Resets the moved root and the new page to local zero. Because the root moved by -offset and
	/// the page sat at +offset from a page at local zero, the page's on-screen position does not
	/// change. The old page's contents are then removed and the rabbit re-targets.
	/// </summary>
	void PageOldEnd(){
		ChildDestroy (gameRoot_prev);
		pageRootMove.transform.localPosition = Vector3.zero;
		gameRoot.localPosition = Vector3.zero;

		usa.UsaTargetSet ();
	}

	void PageEnd(){
		PageReset ();
		ChildDestroy (pageMove0.transform);
		ChildDestroy (pageMove1.transform);
	}

	void OyaSet(GameObject op){
		op.transform.parent = gameRoot;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = Vector3.zero;

	}


	/// <summary>
	/// Places the rabbit on the top edge of column x, half a cell above the first row's centre.
	/// usaSpeed is assigned 4 just before the switch, so usaSpeedNow becomes 0.8.
	/// </summary>
	void UsaInit(float x,float y){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pDora"));
		OyaSet (op);

		float px = chipSX + chipW * x;
		float py = chipSY + chipH / 2f;

		usa = op.GetComponent<Usa> ();
		usa.UsaPosSet (px, py, x, y,ENTER.T);

		usaSpeed = 4;
		switch (usaSpeed) {
		case 3:
		default:
			usaSpeedNow = 0.3f;
			break;
		case 4:
			usaSpeedNow = 0.8f;
			break;
		case 5:
			usaSpeedNow = 1.5f;
			break;
		}

		usa.UsaSpeedSet (usaSpeedNow);
	}

	/// <summary>
	/// Places the rabbit one cell left of the top-left cell's centre, while the grid position and
	/// heading come from the arguments. The speed starts at 0.8, as in UsaInit.
	/// </summary>
	void UsaEndlessInit( float x,float y,ENTER dir){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pDora"));
		OyaSet (op);

		float px = chipSX - chipW * 1f;
		float py = chipSY;

		usa = op.GetComponent<Usa> ();
		usa.UsaPosSet (px, py, x, y, dir);

		usaSpeed = 4;
		switch (usaSpeed) {
		case 3:
		default:
			usaSpeedNow = 0.3f;
			break;
		case 4:
			usaSpeedNow = 0.8f;
			break;
		case 5:
			usaSpeedNow = 1.5f;
			break;
		}

		usa.UsaSpeedSet (usaSpeedNow);
	}

	/// <summary>
	/// Public callback that decides the rabbit's next route from cell r with heading dir. Leaving
	/// the grid ends the stage if the rabbit is at the goal exit; otherwise the rabbit turns back.
	/// A null slot, meaning a tile is sliding, also turns it back. Otherwise the neighbouring
	/// tile's RouteGet decides: RETURN keeps r with state RETURN, PIT passes the tile's route
	/// through, and any other state awards the per-tile score and returns the tile's route.
	/// </summary>
	public ROUTE UsaChipNext(ROUTE r,ENTER dir){
		ROUTE route;

		route = new ROUTE ();

		int nx = r.x + dirTbl [(int)dir, 0];
		int ny = r.y + dirTbl [(int)dir, 1];

		if (nx < 0 || nx >= mapW || ny < 0 || ny >= mapH) {
			// The goal test uses the rabbit's local position, which shares gameRoot space with
			// mapGoalPos.
			if (MapGoalCheck (usa.transform.localPosition)) {
				UsaStop (USA_STOP.TOGOAL);
			} else {
				r.state = ROUTESTATE.RETURN;
			}

			return r;
		}

		if (chipTbl[ny,nx] == null) {//blank
			r.state = ROUTESTATE.RETURN;
			return r;
		}



		route = chipTbl [ny, nx].RouteGet (dir);
		switch( route.state ){
			case ROUTESTATE.RETURN:
				r.state = ROUTESTATE.RETURN;
				return r;
			case ROUTESTATE.PIT:
				route.state = ROUTESTATE.PIT;
				return route;
			default:
				ScoreAddUsa ();
				break;
		}



		return route;
	}

	/// <summary>
	/// Reads the route out of the rabbit's current cell, not the next one.
	/// </summary>
	public ROUTE UsaChipPageChange(ROUTE r,ENTER dir){
		return  chipTbl [r.y, r.x].RouteGet (dir);
	}



	/// <summary>
	/// Multiplies the current speed by 1.1 when stageNo is listed; the break allows at most one
	/// step per stage. For example, reaching stageNo 1, 2, 3 and 4 raises 0.8 to about 1.17.
	/// </summary>
	private void UsaSpeedUp(){
		for (int i = 0; i < usa_speedupStageTbl.Length; i++) {
			if (usa_speedupStageTbl [i] == stageNo) {
				usaSpeedNow *= 1.1f;
				usa.UsaSpeedSet (usaSpeedNow);
				break;
			}
		}
	}


	/// <summary>
	/// Countdown callback: sets the rabbit moving, scores the starting tile and starts the clock.
	/// </summary>
	void UsaStart(){
		usa.UsaStart ();
		ScoreAddUsa ();

		TimeStart ();
	}

	/// <summary>
	/// Ends the rabbit's run for retiring, reaching the goal or retrying, writing the sub-state
	/// from the enum that matches the current GameMode. Any held selection is dropped and pause is
	/// disabled, so no swap or pause starts after the run ends.
	/// </summary>
	void UsaStop(USA_STOP mg){
		switch (mg) {
		case USA_STOP.TORETIRE:

			if (GameMode == MODE.GAMEENDLESS) {
				GLModeSet ((int)MODEGAMEENDLESS.FOUT);
			} else {
				GLModeSet ((int)MODEGAMENORMAL.PAUSE_TO_MENU);
			}
			break;
		case USA_STOP.TOGOAL:

			if (GameMode == MODE.GAMEENDLESS) {
				GLModeSet ((int)MODEGAMEENDLESS.GAMEGOALINIT);
			} else {
				GLModeSet ((int)MODEGAMENORMAL.GAMEGOALINIT);
			}
			break;
		case USA_STOP.TORETRY:

			if (GameMode == MODE.GAMEENDLESS) {
				
				RetryEndlessIni ();
			} else {
				
				RetryNormalIni ();
			}
			break;
		}

		ChipReset ();
		usa.UsaStop ();

		PuseEnable (false);

	}

	/// <summary>
	/// Public callback for the rabbit falling; it goes to the game-over sub-state of the current
	/// mode.
	/// </summary>
	public void UsaFall(){

		if (GameMode == MODE.GAMEENDLESS) {
			GLModeSet ((int)MODEGAMEENDLESS.GAMEOVERINIT);

		} else {
			GLModeSet ((int)MODEGAMENORMAL.GAMEOVERINIT);
		}
	}


	void UsaEnd(){
		Destroy (usa.gameObject);
		PuseEnable (false);
	}




	/// <summary>
	/// Type 0 always counts as unlocked; other types read their flag through animalPutInfo.
	/// </summary>
	public bool AnimalFlagCheck(int type){
		if (type == 0) {
			return true;
		}

		return flagManager.FlagGet (animalPutInfo [type].flagNo);
	}


	/// <summary>
	/// Attaches the animal as a child of the tile at (x,y), 0.2 units up, so it slides with that
	/// tile. Its target is the rabbit.
	/// </summary>
	void AnimalInit(int id,int x,int y){
		GameObject op = (GameObject)Instantiate (Resources.Load (AnimalPName[id]));
		op.transform.parent = chipTbl[y,x].transform;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = new Vector3 (0, 0.2f, 0);
 
		Animal an = op.GetComponent<Animal> ();
		an.target = usa.gameObject;
	}


	/// <summary>
	/// In endless mode, an animal turns into extra seconds: 5, 5, 8, 8, 10, 10, 10, 20 and 30 for
	/// types 1 to 9, and 5 for any other value, capped at 99 by TimeAdd. In normal mode, the animal
	/// is only remembered until the stage is cleared.
	/// </summary>
	public void AnimalGet( int animalType ,Vector3 pos){
		if (GameMode == MODE.GAMEENDLESS) {
			int sec;
			switch (animalType) {

			case 1:
			default:
				sec = 5;
				break;
			case 2:
				sec = 5;
				break;
			case 3:
				sec = 8;
				break;
			case 4:
				sec = 8;
				break;
			case 5:
				sec = 10;
				break;
			case 6:
				sec = 10;
				break;
			case 7:
				sec = 10;
				break;
			case 8:
				sec = 20;
				break;
			case 9:
				sec = 30;
				break;
			}

			TimeAdd (sec);
			Eff_Time (sec,pos);
		} else {
			AnimalGetNormal (animalType,pos);
			Eff_Animal (pos);
		}

		SEPlay (SE.GET);
	}


	void CameraAs(CameraAspect.SIZE size){
		cameraAs.CameraSize (size);
	}



	/// <summary>
	/// Normal maps come from one JSON file in stage order. Endless maps come from six files
	/// appended in a fixed order, and the index ranges drawn by the MapdataEndlessRandom methods
	/// refer to positions in this combined list.
	/// </summary>
	void MapDataLoad(){
		TextAsset t = Resources.Load ("map/data1") as TextAsset;
		SAVEDATA data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataNormal.Add (data.maps [i]);
		}

		t = Resources.Load ("map/EndlessEasy0") as TextAsset;
		data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataEndless.Add (data.maps [i]);
		}

		t = Resources.Load ("map/Endless0") as TextAsset;
		data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataEndless.Add (data.maps [i]);
		}

		t = Resources.Load ("map/EndlessHard0") as TextAsset;
		data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataEndless.Add (data.maps [i]);
		}

		t = Resources.Load ("map/EndlessEasy1") as TextAsset;
		data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataEndless.Add (data.maps [i]);
		}

		t = Resources.Load ("map/Endless1") as TextAsset;
		data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataEndless.Add (data.maps [i]);
		}

		t = Resources.Load ("map/EndlessHard1") as TextAsset;
		data = JsonUtility.FromJson<SAVEDATA> (t.text);
		for (int i = 0; i < data.maps.Length; i++) {
			MapDataEndless.Add (data.maps [i]);
		}
	}




	/// <summary>
	/// Samples the Fire1 button and converts the pointer to world space for Physics2D.OverlapPoint.
	/// It runs only in IDLE, so mousePos keeps its last IDLE value at other times.
	/// </summary>
	void InputMouse(){
		if (Input.GetButton ("Fire1")) {
			mouseRep = true;
			mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}else{
			mouseRep = false;
		}
	}

	public Vector2 CursorPosGet(){
		return mousePos;
	}

	/// <summary>
	/// Places normal-mode items on cells whose event, read through mapDataShuffle like the tiles,
	/// is a time or score item. ANIMAL events are skipped here; the stage's animal is placed by
	/// AnimapPutNormalCheck on an item cell instead.
	/// </summary>
	void ItemInit(MAPDATA md){
		int size = md.mapSize;

		for (int y = 0; y < size; y++) {
			for (int x = 0; x < size; x++) {
				int index = size * y + x;
				EVENTDATA ev = md.eventData [ md.mapDataShuffle[index] ];

				switch (( EVENTTYPE)ev.type) {
				case EVENTTYPE.ITEM_TIME:
				case EVENTTYPE.ITEM_SCORE:
					ItemPut (ev, x, y);
					break;
				case EVENTTYPE.ANIMAL:

					break;
				}
			}
		}
	}


	/// <summary>
	/// If the stage's animal is placed at this cell, the item is skipped. Both item event types
	/// create a score item.
	/// </summary>
	void ItemPut(EVENTDATA ev,int x,int y){
		if (AnimapPutNormalCheck (x, y)) {
			return;
		}

		ItemOne (x, y, ITEMTYPE.SCORENORMAL);
	}


	/// <summary>
	/// Parents the item to its tile so it moves with swaps.
	/// </summary>
	void ItemOne(int x,int y,ITEMTYPE type){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pItem"));
		op.transform.parent = chipTbl[y,x].transform;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = Vector3.zero;

		ITEM it = op.GetComponent<ITEM> ();
		it.target = usa.gameObject;
		it.itemType = type;
	}



	/// <summary>
	/// A normal item gives a flat 5000 points; an endless item gives 5000 per stage, for example
	/// 20000 on stage 4.
	/// </summary>
	public void ItemGet(ITEMTYPE it,Vector3 pos){
		switch (it) {
		case ITEMTYPE.SCORENORMAL:
			int sco = 5000;
			ScoreAdd (sco);
			Eff_Score (sco,pos);
			break;
		case ITEMTYPE.SCOREENDLESS:
			sco = StageNoGet() * 5000;
			ScoreAdd (sco);
			Eff_Score (sco,pos);
			break;
		}

		SEPlay (SE.GET);
	}




	enum MODEMENU{
		INIT,
		MENULOAD,
		LOADEND,
		FIN,
		FIN_STAGESEL,
		IDLE,
		MAINMENU,
		FOUT,
		END,
		WAIT
	}

	enum MENURET{
		LOOP,
		NORMAL,
		ENDLESS
	}

	enum MENUSTART{
		MODE_SELECT,
		STAGE_SELECT
	}
 
	/// <summary>
	/// Returns NORMAL or ENDLESS once the menu scene has faded out and been unloaded, and LOOP
	/// otherwise. menuStart decides whether the main menu or the stage selection opens; it is reset
	/// to MODE_SELECT on exit.
	/// </summary>
	MENURET ModeMenu(){
		MENURET ret = MENURET.LOOP;

		switch ((MODEMENU)(GLModeGet ())) {
		case MODEMENU.INIT:
			GLModeSet ((int)MODEMENU.WAIT);
			SceneLoad ("SceneMenu", (int)MODEMENU.MENULOAD);
			break;
		case MODEMENU.MENULOAD:
			uiManager.UIMenuLoad ();
			GLModeSet ((int)MODEMENU.LOADEND);
			break;
		case MODEMENU.LOADEND:
			BGMPlay (BGM.MENU);
			uiManager.UIMainMenuBGInit ();
			if (menuStart == MENUSTART.MODE_SELECT) {
				GLModeSet ((int)MODEMENU.FIN);
			} else {
				GLModeSet ((int)MODEMENU.FIN_STAGESEL);
			}
			break;
		case MODEMENU.FIN:
			
			GLModeSet ((int)MODEMENU.WAIT);
			GLModeNextSet ((int)MODEMENU.IDLE);
			uiManager.FadeBlackIn (GLModeNext, 20);
			uiManager.UIMainMenu ();
			adMan.BunnerOn ();
			break;
		case MODEMENU.FIN_STAGESEL:
			
			GLModeSet ((int)MODEMENU.WAIT);
			GLModeNextSet ((int)MODEMENU.IDLE);
			uiManager.FadeBlackIn (GLModeNext, 20);
			uiManager.StageSelOpen ();
			adMan.BunnerOn ();
			break;
		case MODEMENU.IDLE:
			break;
		case MODEMENU.FOUT:
			BGMFadeOut (8, null);
			GLModeSet ((int)MODEMENU.WAIT);
			GLModeNextSet ((int)MODEMENU.END);
			uiManager.FadeBlackOut (GLModeNext, 20);
			adMan.BunnerOff ();
			break;
		case MODEMENU.END:
			uiManager.UIMenuEnd ();

			SceneEnd ();
			MenuStartSet(MENUSTART.MODE_SELECT);

			if (gameModeSel == GAMEMODESEL.NORMAL) {
				ret = MENURET.NORMAL;
			} else {
				ret = MENURET.ENDLESS;
			}
			break;
		}

		return ret;
	}


	void dmyproc(){
	}

	/// <summary>
	/// UI entry that records the chosen mode and 0-based stage, remembers the stage-select page (12
	/// stages per page, so stage 25 is page 2) and starts the menu fade-out.
	/// </summary>
	public void GameModeSel(GAMEMODESEL n,int _sNo=0){
		gameModeSel = n;
		stageNo = _sNo;

		if (gameModeSel == GAMEMODESEL.NORMAL) {
			SelectStagePageSet (stageNo / 12);
		}

		GLModeSet ((int)MODEMENU.FOUT);
	}

	void MenuStartSet(MENUSTART st){
		menuStart = st;
	}





	/// <summary>
	/// GLModeGet and GLModeSet always act on the slot of the current GameMode.
	/// </summary>
	int[] localmode = new int[(int)MODE.MAX];//モード保存エリア


	MODE GameMode;

	MODE GameMode_Next;

	int glmode_next;


	/// <summary>
	/// Switching mode zeroes its sub-state, which is INIT in every sub-state enum here.
	/// </summary>
	void GameModeSet(MODE mode){
		GameMode = mode;
		localmode [(int)mode] = 0;
	}

	void GameModeSet(MODE mode,int _l){
		GameModeSet (mode);
		GLModeSet (_l);
	}

	void GameModeNextSet(MODE _n){
		GameMode_Next = _n;
	}

	void GameModeNext(){
		GameModeSet (GameMode_Next);
	}



	MODE[] gameModeStack = new MODE[(int)MODE.MAX];
	int[] glModeStack = new int[(int)MODE.MAX];

	delegateStd[] popEndDelegata = new delegateStd[(int)MODE.MAX];

	/// <summary>
	/// Enters mode while storing the previous mode in the new mode's slot. del is stored under the
	/// previous mode and runs when GameModePop returns to it. Each mode has a single slot, so
	/// entering the same mode twice overwrites it.
	/// </summary>
	void GameModeSetPush( MODE mode,delegateStd del = null){

		MODE gm = GameMode;

		GameModeSet (mode);


		gameModeStack [(int)mode] = gm;

		popEndDelegata [(int)gm] = del;
	}

	void GameModePop(){
		GameMode = gameModeStack [(int)GameMode];

		if (popEndDelegata [(int)GameMode] != null) {
			popEndDelegata [(int)GameMode] ();
		}
	}

	/// <summary>
	/// Saves and restores the current mode's sub-state, one slot per mode.
	/// </summary>
	void GLModePush(){
		glModeStack [(int)GameMode] = localmode [(int)GameMode];
	}

	void GLModePop(){
		localmode [(int)GameMode] = glModeStack [(int)GameMode];
	}




	int GLModeGet(){
		return localmode [(int)GameMode];
	}
	void GLModeSet(int no){
		localmode [(int)GameMode] = no;
	}



	/// <summary>
	/// Only one pending target exists, so starting a second wait before the first callback fires
	/// replaces the first target.
	/// </summary>
	void GLModeNextSet(int m){
		glmode_next = m;
	}

	/// <summary>
	/// Passed as a callback to fades, dialogs and scene loads; it applies to whichever mode is
	/// current when it runs.
	/// </summary>
	void GLModeNext(){
		GLModeSet (glmode_next);
	}



	public void PuseEnable(bool flag){
		pauseEnableFlag = flag;
		uiManager.PauseEnable (flag);
	}

	/// <summary>
	/// Pausing sets Time.timeScale to 0, which also stops FixedUpdate and so freezes the whole
	/// state machine. While pausing is disabled, a pause request is ignored, but an unpause still
	/// restores normal speed.
	/// </summary>
	public void PauseSw(bool sw){
		if (pauseEnableFlag) {
			if (sw) {
				Time.timeScale = 0f;
			} else {
				Time.timeScale = 1f;
			}
		} else {
			if (sw == false) {
				Time.timeScale = 1f;
			}
		}
	}

	public void PauseToEnd(){
		UsaStop (USA_STOP.TORETIRE);
	}

	public void PauseToRetry(){
		UsaStop (USA_STOP.TORETRY);
	}

	/// <summary>
	/// Doubles the time scale. TimeManager drains the clock with scaled time, so the clock also
	/// runs twice as fast in real time.
	/// </summary>
	public void SpeedUp(bool btn){
		if (btn) {
			Time.timeScale = 2f;
		} else {
			Time.timeScale = 1f;
		}
	}

	void TimeNormal(){
		Time.timeScale = 1f;
	}



	/// <summary>
	/// Writes the marker key that DataLoad uses to tell a saved profile from a fresh install, then
	/// the rankings, per-stage results, unlock flags as JSON, and both volumes.
	/// </summary>
	public void DataSave(){
		PlayerPrefs.SetString ("play", "save");

		for (int i = 0; i < (int)SCORE.MAX; i++) {
			PlayerPrefs.SetInt ("ranks" + i, rankingData [i].score);
			PlayerPrefs.SetInt ("rankl" + i, rankingData [i].level);
		}

		ScoreNormalSave ();
		FlagSave ();

		PlayerPrefs.SetFloat ("ValumeSE", Singleton<SoundPlayer>.Instance.ValumeGetSE ());
		PlayerPrefs.SetFloat ("ValumeBGM", Singleton<SoundPlayer>.Instance.ValumeGetBGM ());
	}

	/// <summary>
	/// Without the marker, a fresh profile is built instead of reading absent keys.
	/// </summary>
	void DataLoad(){
		if (PlayerPrefs.GetString ("play") == "save") {
			for (int i = 0; i < (int)SCORE.MAX; i++) {
				rankingData [i].score = PlayerPrefs.GetInt ("ranks" + i);
				rankingData [i].level = PlayerPrefs.GetInt ("rankl" + i);
			}

			ScoreNormalLoad ();
			FlagLoad ();

			Singleton<SoundPlayer>.Instance.ValumeSetSE (PlayerPrefs.GetFloat ("ValumeSE", 1f));
			Singleton<SoundPlayer>.Instance.ValumeSetBGM (PlayerPrefs.GetFloat ("ValumeBGM", 1f));
		} else {
			DataReset ();
		}
	}

	/// <summary>
	/// Fresh profile: stage 0 open, ranking entries at score 0 and level 1, and a new, empty flag
	/// set.
	/// </summary>
	void DataReset(){
		ScoreNormalInit ();
		Score1stInit ();
		FlagInit ();
	}

	/// <summary>
	/// Wipes every PlayerPrefs key and resets the in-memory progress to a fresh profile.
	/// </summary>
	public void DataDelete(){
		PlayerPrefs.DeleteAll ();
		DataReset ();
		FlagDelete ();
		Score1stInit ();
		ScoreNormalDelete ();
	}



	void FlagInit(){
		flagManager = new FlagManager ();
	}

	void FlagSave(){
		string json = JsonUtility.ToJson (flagManager, true);
		PlayerPrefs.SetString ("flagData", json);
	}

	/// <summary>
	/// Falls back to a new FlagManager when the stored JSON yields null.
	/// </summary>
	void FlagLoad(){
		string json = PlayerPrefs.GetString ("flagData");
		flagManager = JsonUtility.FromJson<FlagManager> (json);
		if (flagManager == null) {
			FlagInit ();
		}
	}

	void FlagDelete(){
		flagManager.ClearAll ();
	}



	/// <summary>
	/// Stores the sub-state to enter after loading. Callers set WAIT first, so nothing runs during
	/// the load.
	/// </summary>
	void SceneLoad(string sname,int nextLMode){
		GLModeNextSet (nextLMode);
		sceneName = sname;
		SceneLoad ();
	}

	void SceneLoad(string sname,int lmode,int nextLMode){
		GLModeSet (lmode);
		GLModeNextSet (nextLMode);
		sceneName = sname;
		SceneLoad ();
	}

	void SceneLoad(){
		StartCoroutine ("SceneLoad_co", sceneName);
	}

	/// <summary>
	/// After the async load completes, it finds the object named SceneMain, fetches its SCENE
	/// component by type name, initialises it and resumes the state machine. Every loaded scene
	/// must contain that object.
	/// </summary>
	IEnumerator SceneLoad_co(string name){
		AsyncOperation async = SceneManager.LoadSceneAsync (name);
		yield return async;

		GameObject op = GameObject.Find ("SceneMain");
		scenep = (SCENE)op.GetComponent ("SCENE");
		scenep.SceneInit ();
		GLModeNext ();
	}

	/// <summary>
	/// Removes the UI children and destroys the scene root; scenep stays null until the next load.
	/// </summary>
	void SceneEnd(){
		uiManager.ChildDestroy ();
		scenep.SceneEnd ();
		Destroy (scenep.gameObject);
		scenep = null;
	}



	void ScoreInit(){
		score_data = 0;
		stageMoveCount = 0;
	}

	/// <summary>
	/// Per-tile score: 100 in normal mode and 100 × the stage number in endless mode, for example
	/// 300 per tile on stage 3.
	/// </summary>
	void ScoreAddUsa(){
		if (GameMode == MODE.GAMENORMAL) {
			ScoreAdd (100);
		} else {
			ScoreAdd (StageNoGet () * 100);
		}
	}

	void ScoreAdd(int n){
		score_data += n;
		if (score_data > score_max) {
			score_data = score_max;
		}

		uiManager.ScoreSet (score_data);
	}

	/// <summary>
	/// Returns the index of the first ranking entry whose score is at or below score, so on a tie
	/// the new score goes above the older one; returns 11 when no entry qualifies. For example,
	/// with 500, 300 and 100 at the top, a score of 300 ranks at index 1.
	/// </summary>
	int ScoreRank(int score){
		for (int i = 0; i < (int)SCORE.MAX; i++) {
			if (rankingData [i].score <= score) {
				return i;
			}
		}

		return 11;
	}

	/// <summary>
	/// Writes the new entry at the found rank and shifts the previous entries from there down by
	/// one, dropping the last. In the example above, the old 300 moves to index 2 and 100 to index
	/// 3. Returns the rank, or 11 when the score is not placed.
	/// </summary>
	int ScoreRankSet(int score,int level){
		int rank = ScoreRank (score);

		if (rank < (int)SCORE.MAX) {
			RANKINGDATA[] tmp = new RANKINGDATA[(int)SCORE.MAX];
			for (int i = 0; i < (int)SCORE.MAX; i++) {
				tmp [i] = rankingData [i];
			}

			rankingData [rank].score = score;
			rankingData [rank].level = level;

			for (int i = rank + 1; i < (int)SCORE.MAX; i++) {
				rankingData [i] = tmp [i - 1];
			}
		} else {
			return 11;
		}

		return rank;
	}

	public RANKINGDATA[] RankingGet(){
		return rankingData;
	}

	/// <summary>
	/// Same formula as ScoreEndlessStageBonus, kept in stageBonus for the result screen.
	/// </summary>
	void BonusCalc(){
		stageBonus = StageNoGet () * 10000;
	}

	void Score1stInit(){
		for (int i = 9; i >= 0; i--) {
			rankingData [i].score = 0;
			rankingData [i].level = 1;
		}
	}

	void ScoreEndlessStageBonus(){
		ScoreAdd (StageNoGet () * 10000);
	}



	/// <summary>
	/// Registers all effect names and parents the SoundPlayer singleton under sndParent. Volumes
	/// start at full, and DataLoad may override them afterwards.
	/// </summary>
	void SoundInit(){
		Singleton<SoundPlayer>.Instance.SoundPlayerInit (soundDataName);
		sndp = Singleton<SoundPlayer>.Instance;
		sndp.transform.parent = sndParent;
		sndp.transform.localPosition = Vector3.zero;
		sndp.transform.localScale = Vector3.one;

		sndp.ValumeSetSE (1f);
		sndp.ValumeSetBGM (1f);
	}

	void BGMPlay(BGM bgm){
		sndp.BGMPlay (soundPBGMName [(int)bgm]);
	}

	void BGMStop(){
		sndp.BGMEnd ();
	}

	void BGMFadeOut(int n,System.Action del = null){
		sndp.BGMFadeOut (n, del);
	}

	public void SEPlay(SE no){
		sndp.playSE (soundDataName [(int)no]);
	}

	void SoundOff_debug(){
		sndp.ValumeSetSE (0f);
		sndp.ValumeSetBGM (0f);
	}



	public Sprite NumSprGet(int n){
		return sprNum [n];
	}

	/// <summary>
	/// Places the start marker one cell beyond the start cell along nd[mapStartDir]. The horizontal
	/// rows of this table are mirrored relative to GoalInit's, so the same direction value puts the
	/// start marker and the goal on opposite sides.
	/// </summary>
	void StartKanbanInit(){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pStartKanban"));

		float px = chipSX + chipW * mapStartX;
		float py = chipSY - chipH * mapStartY;

		float[,] nd = new float[,] {
			{ -1,  0 },
			{  0,  1 },
			{  1,  0 },
			{  0, -1 },
		};

		px = px + chipW * nd [(int)mapStartDir, 0];
		py = py + chipH * nd [(int)mapStartDir, 1];

		op.transform.parent = gameRoot;
		op.transform.localScale = Vector3.one;
		op.transform.localPosition = new Vector3 (px, py, 0);
	}



	void TimeSet(float n){
		uiManager.TimeSet (n);
	}

	/// <summary>
	/// Each play starts with 60 seconds, and the clock stays stopped until UsaStart.
	/// </summary>
	void TimeInit(){
		timeNow = 60f;
		timeMode = TIMEMODE.STOP;
		timeUpFlag = false;
		TimeSet (timeNow);
	}

	void TimeStart(){
		timeMode = TIMEMODE.MOVE;
	}

	public void TimeStop(){
		timeMode = TIMEMODE.STOP;
	}

	/// <summary>
	/// Counts the clock down while it runs and clamps it at 0. It returns 1 once when time runs
	/// out, because the clock stops at that point, and sets timeUpFlag for the game-over screen.
	/// </summary>
	int TimeManager(){
		int ret = 0;

		if (timeMode == TIMEMODE.MOVE) {
			timeNow -= Time.deltaTime;
			if (timeNow <= 0f) {
				timeNow = 0f;
				timeMode = TIMEMODE.STOP;
				ret = 1;
				timeUpFlag = true;
			}

			TimeSet (timeNow);
		}

		return ret;
	}

	/// <summary>
	/// Adds seconds, up to 99. The display receives whole seconds here, so 58.4 + 10 shows 68.
	/// </summary>
	void TimeAdd(int n){
		timeNow += n;
		if (timeNow > 99f) {
			timeNow = 99f;
		}

		TimeSet ((int)timeNow);
	}




	/// <summary>
	/// Loads the title scene and waits for the logo to finish (LogoEnd sets FIN). It then fades in
	/// and idles until eventTitleClick starts the fade-out, and returns 1 after the scene is
	/// unloaded.
	/// </summary>
	int ModeTitle(){
		int ret = 0;

		switch ((MODETITLE)(GLModeGet())) {
		case MODETITLE.INIT:
			GLModeSet ((int)MODETITLE.WAIT);
			SceneLoad ("SceneTitle", (int)MODETITLE.LOGOIN);
			break;
		case MODETITLE.LOGOIN:
			GLModeSet ((int)MODETITLE.WAIT);
			uiManager.UILogoInit ();
			break;
		case MODETITLE.FIN:
			BGMPlay (BGM.TITLE);


			GLModeSet ((int)MODETITLE.WAIT);
			GLModeNextSet ((int)MODETITLE.IDLE);
			uiManager.UITitleInit ();
			uiManager.FadeBlackIn (GLModeNext, 20);
			adMan.BunnerOn ();

			break;
		case MODETITLE.IDLE:
			break;
		case MODETITLE.FOUT:
			BGMFadeOut (8, null);

			GLModeSet ((int)MODETITLE.WAIT);
			GLModeNextSet ((int)MODETITLE.END);
			uiManager.FadeBlackOut (GLModeNext, 20);
			adMan.BunnerOff ();

			break;
		case MODETITLE.END:
			SceneEnd ();
			ret = 1;
			break;
		}

		return ret;
	}






	enum MODETITLE{
		INIT,
		LOGOIN,
		FIN,
		IDLE,
		MAINMENU,
		FOUT,
		END,
		WAIT
	}

	/// <summary>
	/// Accepted only while the title is idle, so clicks during the logo or the fades are ignored.
	/// </summary>
	public void eventTitleClick(){
		if (GLModeGet () == (int)MODETITLE.IDLE) {
			GLModeSet ((int)MODETITLE.FOUT);
		}
	}

	public void MapSelect(int n){
		mapSizeNow = n;
	}

	public void SpeedSelect(int n){
		usaSpeed = n;
	}

	public void LogoEnd(){
		GLModeSet ((int)MODETITLE.FIN);
	}



	/// <summary>
	/// Unlocked types show their sprite, name and description over background 0; locked types show
	/// the shadow sprite, hint text and background 1. sprBack_l always uses background 2.
	/// </summary>
	public ZUKANINFO AnimalZukanInfo(int animalType){
		ZUKANINFO info;
		info = new ZUKANINFO ();

		info.flag = AnimalFlagCheck (animalType);
		if (info.flag) {
			info.spr = sprAnimal [animalType];
			info.sprBack = sprAnimalBack [0];
			info.info = AnimalInfoStr [animalType];
			info.name = AnimalName [animalType];
		} else {
			info.spr = sprAnimalShadow [animalType];
			info.sprBack = sprAnimalBack [1];
			info.info = AnimalInfoStrNone [animalType];
			info.name = AnimalName_None [animalType];
		}

		info.sprBack_l = sprAnimalBack [2];

		return info;
	}

	/// <summary>
	/// Gives the percentage of unlocked animals among entries 1 to 9, truncated; 4 of 9 gives 44%.
	/// </summary>
	public string ZukanParGet(){
		string str;
		float total = 0f;
		float get = 0f;

		for (int i = 1; i < animalPutInfo.Length; i++) {
			total++;
			if (flagManager.FlagGet (animalPutInfo [i].flagNo)) {
				get++;
			}
		}

		int par = (int)(get / total * 100f);
		str = "" + par + "%";

		return str;
	}



	/// <summary>
	/// SoundInit must run before DataLoad, which sets volumes on the SoundPlayer singleton. The map
	/// lists are filled once here for the whole session.
	/// </summary>
	void Start(){
		SoundInit ();

		DontDestroyOnLoad (gameObject);
		DontDestroyOnLoad (uiManager.gameObject);

		DataLoad ();
		MapDataLoad ();
	}

	void Update(){
	}

	/// <summary>
	/// Top-level loop: each step runs the current mode's sub-state machine and switches mode when
	/// that machine reports completion. Both normal-mode exits return to the menu, and menuStart
	/// decides which menu screen opens.
	/// </summary>
	void FixedUpdate(){
		switch (GameMode) {
		case MODE.INIT:
			GameModeSet (MODE.TITLE);
			break;
		case MODE.TITLE:
			if (ModeTitle () != 0) {
				GameModeSet (MODE.MENU);
			}
			break;
		case MODE.MENU:
			switch (ModeMenu ()) {
			case MENURET.ENDLESS:
				GameModeSet (MODE.GAMEENDLESS);
				break;
			case MENURET.NORMAL:
				GameModeSet (MODE.GAMENORMAL);
				break;
			}
			break;
		case MODE.GAMEENDLESS:
			if (ModeGameEndless () != 0) {
				GameModeSet (MODE.MENU);
			}
			break;
		case MODE.GAMENORMAL:
			switch (ModeGameNormal ()) {
			case GAMENORMALRET.TO_MENU:
				GameModeSet (MODE.MENU);
				break;
			case GAMENORMALRET.TO_STAGESELECT:
				GameModeSet (MODE.MENU);
				break;
			}
			break;
		}
	}

	void OnApplicationPause(bool pauseStatus){
	}



	void AnimalGetIni(){
		animalGetFlagTmp = -1;
	}

	/// <summary>
	/// Finds the entry whose 1-based stage equals stageNo + 1. If that animal is still locked and
	/// its condition holds, it places the animal at (x,y) and returns true. For example, stage
	/// index 33 (stage 34) uses entry 8, which needs at least 99 stars in total. Stage 36 needs 108
	/// stars, three on every one of the 36 stages, plus animals 1 to 8.
	/// </summary>
	bool AnimapPutNormalCheck(int x,int y){
		int no = -1;
		for (int i = 0; i < animalPutInfo.Length; i++) {
			if (animalPutInfo [i].stage == stageNo + 1) {
				no = i;
			}
		}

		if (no < 0) {
			return false;
		}

		if (flagManager.FlagGet (animalPutInfo [no].flagNo)) {
			return false;
		}

		switch (animalPutInfo [no].type) {
		case ANIMALPUTTYPE.NONE:
			return false;
		case ANIMALPUTTYPE.NORMAL:
			break;
		case ANIMALPUTTYPE.TypeA:
			if (ScoreStarTotal () < 99) {
				return false;
			}
			break;
		case ANIMALPUTTYPE.TypeB:
			if (ScoreStarTotal () < 108) {
				return false;
			}

			// Animals 1 to 8 must already be unlocked.
			for (int i = 1; i < 9; i++) {
				if (flagManager.FlagGet (animalPutInfo [i].flagNo) == false) {
					return false;
				}
			}
			break;
		}

		AnimalInit (animalPutInfo [no].animalType, x, y);
		return true;
	}

	/// <summary>
	/// Remembers the flag and adds 5000 points now. The flag itself is set only in
	/// AnimalGetGameClear, so a failed stage does not unlock the animal.
	/// </summary>
	void AnimalGetNormal(int animalType,Vector3 pos){
		animalGetFlagTmp = animalPutInfo [animalType].flagNo;
		ScoreAdd (5000);
	}

	void AnimalGetGameClear(){
		if (animalGetFlagTmp >= 0) {
			flagManager.FlagSet (animalGetFlagTmp);
		}

		AnimalGetIni ();
	}

	bool AnimalGetCheck(){
		if (animalGetFlagTmp >= 0) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Uses animalGetFlagTmp as the sprite and name index, which works because each entry's flag
	/// number equals its animal type. It runs before ResultNormalInit clears animalGetFlagTmp.
	/// </summary>
	void ResultAnimalGetInit(){
		uiManager.AnimalGetInit (sprAnimal [animalGetFlagTmp], AnimalName [animalGetFlagTmp], GLModeNext);
		SEPlay (SE.ANIMALGET);
	}



	enum GAMENORMALRET{
		LOOP,
		TO_MENU,
		TO_STAGESELECT
	}

	enum MODEGAMENORMAL{
		INIT,
		FIN,
		STARTINIT,
		IDLE,
		CHIPMOVE,
		GAMEGOALINIT,
		GAMEOVERINIT,
		GAMEOVERINIT2,
		GAMEOVERDLG,
		GAMEOVER,
		ANIMALGETCHECK,
		RESULTINIT,
		RETRYFOUT,
		RETRYFEND,
		PAUSE_TO_MENU,
		ENDINGINIT,
		ENDINGEND,
		FOUT,
		END,
		WAIT
	}

	/// <summary>
	/// Runs one step of normal play and reports whether to return to the menu. The stage build and
	/// play loop mirror endless mode. Clearing leads through GAMEGOALINIT and ANIMALGETCHECK, where
	/// an unlock screen appears if an animal was picked up, then to RESULTINIT. Losing leads
	/// through the game-over screen and dialog. The choice made on the result screen is carried out
	/// in END by GameNormalEndNext.
	/// </summary>
	GAMENORMALRET ModeGameNormal(){
		GAMENORMALRET ret = GAMENORMALRET.LOOP;

		switch ((MODEGAMENORMAL)(GLModeGet ())) {
		case MODEGAMENORMAL.INIT:
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			SceneLoad ("SceneGameNormal", (int)MODEGAMENORMAL.FIN);
			break;
		case MODEGAMENORMAL.FIN:
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			GLModeNextSet ((int)MODEGAMENORMAL.STARTINIT);
			BGMPlay (BGM.GAME0);
			sceneGame = (SceneGame)scenep;
			PageInit (sceneGame);

			uiManager.UIGameInit (UIGAMEINIT.NORMAL);
			ScoreInit ();
			MapNormalInit ();
			TimeInit ();
			AnimalGetIni ();

			uiManager.FadeBlackIn (GLModeNext, 20);
			break;
		case MODEGAMENORMAL.STARTINIT:
			uiManager.UIStartInit (3, UsaStart);
			GLModeSet ((int)MODEGAMENORMAL.IDLE);
			PuseEnable (true);
			break;
		case MODEGAMENORMAL.IDLE:
			InputMouse ();
			if (TimeManager () != 0) {
				GLModeSet ((int)MODEGAMENORMAL.GAMEOVERINIT);
			} else if (ChipManager () != 0) {
				GLModeSet ((int)MODEGAMENORMAL.CHIPMOVE);
			}
			break;
		case MODEGAMENORMAL.CHIPMOVE:
			if (TimeManager () != 0) {
				GLModeSet ((int)MODEGAMENORMAL.GAMEOVERINIT);
			} else if (ChipMoveMan () == true) {
				GLModeSet ((int)MODEGAMENORMAL.IDLE);
			}
			break;
		case MODEGAMENORMAL.GAMEGOALINIT:
			BGMFadeOut (8, null);
			TimeStop ();
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			GLModeNextSet ((int)MODEGAMENORMAL.ANIMALGETCHECK);
			uiManager.UIStageClearInit (GLModeNext, false);
			SEPlay (SE.STAGECLEAR);
			break;
		case MODEGAMENORMAL.ANIMALGETCHECK:
			// The unlock screen only runs when an animal was picked up in this stage.
			if (AnimalGetCheck ()) {
				GLModeSet ((int)MODEGAMENORMAL.WAIT);
				GLModeNextSet ((int)MODEGAMENORMAL.RESULTINIT);
				ResultAnimalGetInit ();
			} else {
				GLModeSet ((int)MODEGAMENORMAL.RESULTINIT);
			}
			break;
		case MODEGAMENORMAL.GAMEOVERINIT:
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			GLModeNextSet ((int)MODEGAMENORMAL.GAMEOVERINIT2);
			BGMFadeOut (8, GLModeNext);
			break;
		case MODEGAMENORMAL.GAMEOVERINIT2:
			GameOverNormalInit ();
			break;
		case MODEGAMENORMAL.GAMEOVERDLG:
			GameOverNormalDlgInit ();
			break;
		case MODEGAMENORMAL.GAMEOVER:
			// GAMEOVER is reached through the dialog's callback and always leads to the menu.
			ResultNormalSel (GAMENORMALNEXT.TITLE);
			break;
		case MODEGAMENORMAL.RESULTINIT:
			SEPlay (SE.RESULT);
			ResultNormalInit ();
			TimeNormal ();
			break;
		case MODEGAMENORMAL.RETRYFOUT:
			BGMFadeOut (8, null);
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			GLModeNextSet ((int)MODEGAMENORMAL.RETRYFEND);
			uiManager.FadeBlackOut (GLModeNext, 20);
			break;
		case MODEGAMENORMAL.RETRYFEND:
			RetryFoutNormalEnd ();
			TimeNormal ();
			break;
		case MODEGAMENORMAL.PAUSE_TO_MENU:
			TimeNormal ();
			ResultNormalSel (GAMENORMALNEXT.RETURN_MENU);
			break;
		case MODEGAMENORMAL.ENDINGINIT:
			TimeNormal ();
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			GLModeNextSet ((int)MODEGAMENORMAL.ENDINGEND);
			// The fade-in gets no callback; the ending screen's own callback advances to
			// ENDINGEND.
			uiManager.FadeBlackIn (null, 20);
			uiManager.UIEndingInit (GLModeNext);
			BGMPlay (BGM.ENDING);
			resultNormalsel = GAMENORMALNEXT.TITLE;
			break;
		case MODEGAMENORMAL.ENDINGEND:
			BGMStop ();
			GLModeSet ((int)MODEGAMENORMAL.FOUT);
			break;
		case MODEGAMENORMAL.FOUT:
			BGMFadeOut (8, null);
			GLModeSet ((int)MODEGAMENORMAL.WAIT);
			GLModeNextSet ((int)MODEGAMENORMAL.END);
			uiManager.FadeBlackOut (GLModeNext, 20);
			break;
		case MODEGAMENORMAL.END:
			ret = GameNormalEndNext ();
			TimeNormal ();
			break;
		}

		return ret;
	}

	/// <summary>
	/// Commits a pending animal unlock, computes and shows the result, opens the next stage and
	/// saves. It leaves the machine in WAIT until ResultNormalSel is called.
	/// </summary>
	void ResultNormalInit(){
		GLModeSet ((int)MODEGAMENORMAL.WAIT);
		AnimalGetGameClear ();
		uiManager.UIResultNormal (ResultNormalCalc ());
		ScoreNormalClearSet ();
		DataSave ();
	}

	public void ResultNormalSel(GAMENORMALNEXT sel){
		resultNormalsel = sel;
		GLModeSet ((int)MODEGAMENORMAL.FOUT);
	}

	/// <summary>
	/// TITLE and RETURN_MENU end the scene. RETRY and NEXT tear down only the stage's objects and
	/// rerun FIN in the same scene. Clearing the last stage (index 35) makes stageNo 36, which is
	/// clamped back to 35 and leads to the ending.
	/// </summary>
	GAMENORMALRET GameNormalEndNext(){
		GAMENORMALRET ret = GAMENORMALRET.LOOP;

		switch (resultNormalsel) {
		case GAMENORMALNEXT.TITLE:
			ret = GAMENORMALRET.TO_MENU;
			SceneEnd ();
			break;
		case GAMENORMALNEXT.RETURN_MENU:
			ret = GAMENORMALRET.TO_MENU;
			SceneEnd ();
			break;
		case GAMENORMALNEXT.RETRY:
			GameNoramlClean ();
			GLModeSet ((int)MODEGAMENORMAL.FIN);
			break;
		case GAMENORMALNEXT.NEXT:
			stageNo++;
			SelectStagePageSet (stageNo / 12);
			if (stageNo >= stageMax_Normal) {
				stageNo = stageMax_Normal - 1;
				SelectStagePageSet (stageNo / 12);
				GLModeSet ((int)MODEGAMENORMAL.ENDINGINIT);
			} else {
				GameNoramlClean ();
				GLModeSet ((int)MODEGAMENORMAL.FIN);
			}
			break;
		}

		return ret;
	}

	/// <summary>
	/// Runs in GAMEOVERINIT2: stops the rabbit and shows the game-over screen, whose callback moves
	/// on to GAMEOVERDLG.
	/// </summary>
	void GameOverNormalInit(){
		TimeNormal ();
		GLModeSet ((int)MODEGAMENORMAL.WAIT);
		GLModeNextSet ((int)MODEGAMENORMAL.GAMEOVERDLG);
		usa.UsaStop ();
		uiManager.UIGameOverInit (GLModeNext, timeUpFlag);
		SEPlay (SE.GAMEOVER);
	}

	void GameOverNormalDlgInit(){
		GLModeSet ((int)MODEGAMENORMAL.WAIT);
		GLModeNextSet ((int)MODEGAMENORMAL.GAMEOVER);
		adMan.PopupOnCnt (3);
		uiManager.UIGameOverNormalInit ();
	}

	/// <summary>
	/// Same cleanup as RetryFoutNormalEnd, without setting a sub-state; the caller sets FIN.
	/// </summary>
	void GameNoramlClean(){
		UsaEnd ();
		GoalRetryEnd ();
		ChipReset ();
		PageEnd ();
		uiManager.ChildDestroy ();
	}

	void RetryNormalIni(){
		GLModeSet ((int)MODEGAMENORMAL.RETRYFOUT);
	}

	void RetryFoutNormalEnd(){
		ChipReset ();
		PageEnd ();
		UsaEnd ();
		GoalRetryEnd ();
		uiManager.ChildDestroy ();
		GLModeSet ((int)MODEGAMENORMAL.FIN);
	}

	Chip ChipLoad_Normal(CHIPTYPE ct){
		GameObject op = (GameObject)Instantiate (Resources.Load (chipPrefabName_Normal [(int)ct]));
		Chip cp = op.GetComponent<Chip> ();
		return cp;
	}

	/// <summary>
	/// Builds the normal-stage tiles the same way as ChipTblEndlessInit, but from the top-level
	/// prefab set and after its own MapSizeSet.
	/// </summary>
	void ChipInitNormal(MAPDATA md,int mapSize){
		MapSizeSet (mapSize, mapSize);

		int[] data = md.mapData;
		int[] shuffle = md.mapDataShuffle;

		for (int y = 0; y < mapH; y++) {
			for (int x = 0; x < mapW; x++) {
				int no = y * mapW + x;

				Chip cp = ChipLoad_Normal ((CHIPTYPE)data [ shuffle[ no ] ]);
				cp.PosSet (gameRoot, chipSX,chipSY,x,y);
				chipTbl [ y, x ] = cp;
			}
		}

		sceneGame.WakuPut (gameRoot, mapW);
	}

	/// <summary>
	/// Builds stage stageNo. Camera and grid size come from the map's size, with 3 as the default.
	/// Tiles, start and goal are placed using the left-facing direction, then the rabbit, then
	/// items and the animal. Items come after the rabbit because they target usa.gameObject.
	/// </summary>
	void MapNormalInit(){
		MAPDATA md = MapDataGetNormal ();

		mapSizeNow = 3;
		switch ((MAPSIZE)md.mapSize) {
		case MAPSIZE.SIZE3:
			CameraAs (CameraAspect.SIZE.S);
			mapSizeNow = 3;
			break;
		case MAPSIZE.SIZE4:
			CameraAs (CameraAspect.SIZE.M);
			mapSizeNow = 4;
			break;
		case MAPSIZE.SIZE5:
			CameraAs (CameraAspect.SIZE.L);
			mapSizeNow = 5;
			break;
		}

		ChipInitNormal (md, mapSizeNow);

		mapStartX = md.evStart.x;
		mapStartY = md.evStart.y;
		mapStartDir = ENTER.L;

		mapGoalX = md.evGoal.x;
		mapGoalY = md.evGoal.y;
		mapGoalDir = ENTER.L;

		StartKanbanInit ();
		GoalInit_Normal (mapGoalX, mapGoalY, mapGoalDir);
		UsaNormalInit (mapStartX, mapStartY, mapStartDir);

		ItemInit (md);
		sceneGame.MapMake (md);

		uiManager.StageSet (StageNoGet ());
	}

	MAPDATA MapDataGetNormal(){
		return MapDataNormal [stageNo];
	}

	/// <summary>
	/// Absent keys read as 0 through PlayerPrefs.GetInt.
	/// </summary>
	void ScoreNormalLoad(){
		for (int i = 0; i < stageMax_Normal; i++) {
			scoreNormal [i].status = (SCORENORMALSTATUS)PlayerPrefs.GetInt ("normal state" + i);
			scoreNormal [i].score = PlayerPrefs.GetInt ("normal high" + i);
			scoreNormal [i].star = PlayerPrefs.GetInt ("normal star" + i);
		}
	}

	void ScoreNormalSave(){
		for (int i = 0; i < stageMax_Normal; i++) {
			PlayerPrefs.SetInt ("normal state" + i, (int)scoreNormal [i].status);
			PlayerPrefs.SetInt ("normal high" + i, scoreNormal [i].score);
			PlayerPrefs.SetInt ("normal star" + i, scoreNormal [i].star);
		}
	}

	/// <summary>
	/// Opens only stage 0; every other stage keeps its current values.
	/// </summary>
	void ScoreNormalInit(){
		scoreNormal [0].status = SCORENORMALSTATUS.OPEN;
	}

	void ScoreNormalDelete(){
		for (int i = 0; i < stageMax_Normal; i++) {
			scoreNormal [i].status = SCORENORMALSTATUS.CLOSE;
			scoreNormal [i].score = 0;
			scoreNormal [i].star = 0;
		}

		ScoreNormalInit ();
	}

	/// <summary>
	/// Opens every stage and sets every animal flag.
	/// </summary>
	public void ScoreNormalDebugAllOpen(){
		for (int i = 0; i < stageMax_Normal; i++) {
			scoreNormal [i].status = SCORENORMALSTATUS.OPEN;
		}

		for (int i = 1; i < animalPutInfo.Length; i++) {
			flagManager.FlagSet (animalPutInfo [i].flagNo);
		}
	}

	public int ScoreStartTotalGet(){
		int total = 0;
		for (int i = 0; i < stageMax_Normal; i++) {
			total += scoreNormal [i].star;
		}

		return total;
	}

	public SCORENORMAL[] ScoreNormalGet(){
		return scoreNormal;
	}

	public void SelectStagePageSet(int n){
		seleceStageLastPage = n;
	}

	public int SelectStagePageGet(){
		return seleceStageLastPage;
	}

	/// <summary>
	/// Move bonus: 10000 at or under the map's par turn count, minus 500 per extra move, never
	/// below 0; par 8 with 12 moves gives 8000. Time bonus is the remaining whole seconds × 200, so
	/// 37.6 s gives 7400. Stars: the total must exceed star0, star1 and star2 to earn 1, 2 and 3
	/// stars. The best score and the best star count are kept per stage.
	/// </summary>
	RESULTNORMALDATA ResultNormalCalc(){
		RESULTNORMALDATA result;
		MAPDATA md = MapDataGetNormal ();

		result = new RESULTNORMALDATA ();

		int bonus = stageMoveCount - md.scoreData.turn;
		if (bonus > 0) {
			bonus *= 500;
			bonus = 10000 - bonus;
			if (bonus < 0) {
				bonus = 0;
			}
		} else {
			bonus = 10000;
		}

		result.moveBonus = bonus;
		result.stage = stageNo;
		result.clearTime = (int)timeNow;
		result.timeBonus = result.clearTime * 200;
		result.moveCnt = stageMoveCount;

		score_data = score_data + result.timeBonus + result.moveBonus;
		if (score_data > score_max) {
			score_data = score_max;
		}

		result.totalScore = score_data;

		// newRecord compares against the previous best before replacing it.
		if (result.totalScore > scoreNormal [stageNo].score) {
			scoreNormal [stageNo].score = result.totalScore;
			result.newRecord = true;
		} else {
			result.newRecord = false;
		}

		result.bestScore = scoreNormal [stageNo].score;

		if (md.scoreData.star0 >= score_data) {
			result.star = 0;
		} else if (md.scoreData.star1 >= score_data) {
			result.star = 1;
		} else if (md.scoreData.star2 >= score_data) {
			result.star = 2;
		} else {
			result.star = 3;
		}

		if (scoreNormal [stageNo].star < result.star) {
			scoreNormal [stageNo].star = result.star;
		}

		return result;
	}

	/// <summary>
	/// Marks this stage cleared and opens the next one, except after the last stage.
	/// </summary>
	void ScoreNormalClearSet(){
		scoreNormal [stageNo].status = SCORENORMALSTATUS.CLEAR;
		if (stageNo + 1 < stageMax_Normal) {
			scoreNormal [stageNo + 1].status = SCORENORMALSTATUS.OPEN;
		}
	}

	int ScoreStarTotal(){
		int total = 0;
		for (int i = 0; i < scoreNormal.Length; i++) {
			total += scoreNormal [i].star;
		}

		return total;
	}

	/// <summary>
	/// The start position depends on the heading. L puts the rabbit one cell left of column 0 on
	/// row y, and R puts it on the top edge of column x; T and B leave it at (0,0). The speed
	/// starts at 0.8, as in UsaInit.
	/// </summary>
	void UsaNormalInit(float x,float y,ENTER mapStartDir){
		GameObject op = (GameObject)Instantiate (Resources.Load ("pDora"));
		OyaSet (op);

		usa = op.GetComponent<Usa> ();

		float px = 0f;
		float py = 0f;

		switch (mapStartDir) {
		case ENTER.L:
			px = chipSX - chipW;
			py = chipSY - chipH * y;
			break;
		case ENTER.T:
			break;
		case ENTER.R:
			px = chipSX + chipW * x;
			py = chipSY + chipH / 2f;
			break;
		case ENTER.B:
			break;
		}

		usa.UsaPosSet (px, py, x, y, mapStartDir);

		usaSpeed = 4;
		switch (usaSpeed) {
		case 3:
		default:
			usaSpeedNow = 0.3f;
			break;
		case 4:
			usaSpeedNow = 0.8f;
			break;
		case 5:
			usaSpeedNow = 1.5f;
			break;
		}

		usa.UsaSpeedSet (usaSpeedNow);
	}




	struct PK
	{
		public Vector2 pos;
		public ENTER dir;
		public PK(Vector2 p,ENTER d){
			pos = p;
			dir = d;
		}
	}


	enum TIMEMODE{
		STOP,
		MOVE
	};


	/// <summary>
	/// Endless tile prefabs in CHIPTYPE order. chipPrefabName_Normal lists the same types from the
	/// top-level folder.
	/// </summary>
	string[] chipPrefabName = new string[]{
		"eve/ChipSV",
		"eve/ChipSH",
		"eve/ChipLLT",
		"eve/ChipLRT",
		"eve/ChipLRB",
		"eve/ChipLLB",
		"eve/ChipC",
		"eve/ChipL2L",
		"eve/ChipL2R",
		"eve/ChipRock",
		"eve/ChipB",
	};
	string[] chipPrefabName_Normal = new string[]{
		"ChipSV",
		"ChipSH",
		"ChipLLT",
		"ChipLRT",
		"ChipLRB",
		"ChipLLB",
		"ChipC",
		"ChipL2L",
		"ChipL2R",
		"ChipRock",
		"ChipB",
	};
	/// <summary>
	/// Filled once by MapDataLoad. MapDataNormal is indexed by stageNo, and MapDataEndless by the
	/// values in EndlessMapIndexList.
	/// </summary>
	List<MAPDATA> MapDataNormal = new List<MAPDATA>();
	List<MAPDATA> MapDataEndless = new List<MAPDATA>();

	/// <summary>
	/// Animal prefabs indexed by animal type.
	/// </summary>
	string[] AnimalPName = new string[]{
		"pAnimal0",
		"pAnimal1",
		"pAnimal2",
		"pAnimal3",
		"pAnimal4",
		"pAnimal5",
		"pAnimal6",
		"pAnimal7",
		"pAnimal8",
		"pAnimal9",
	};


	public string strTwieet2 = "可愛いウサギが迷路を大冒険！うさまっぷをプレイ中だよ！\nhttp://game.example/\n\n#うさまっぷ";
}
