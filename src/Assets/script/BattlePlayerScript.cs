/*
 * Runs the player character of a grid dungeon run: level, experience, HP and SP, blindness and
 * poison, turn, floor, coin and kill counters, and boss flags, with every property setter copying
 * its new value onto the status HUD sprites. Per-frame input in UpdateKey turns the player or
 * steps it in the facing direction, and OnMoveEnd then resolves the finished step: counters,
 * stairs, refilling the vacated tile, map damage, item boxes, poison, boss spawns and contact
 * combat through SetDamage and EnemyKill. UseItem and UseSkill apply effects and may set
 * usingItemID, which makes OnUpdate hand each frame to UpdateUsingItem until the projectile or
 * flash ends, after which the boss moves. One instance is shared through the static player
 * property and replaced by CreatePlayer. Save copies run state into BattleMainScript.battleSave,
 * and OnStart reloads the inventory from it when isResumeFromSave is set.
 */
using UnityEngine;
using System.Collections;

public class BattlePlayerScript : BattleCharacterScript
{
	private  TitleStoreScript TitleStore;
    /// <summary>
    /// Backing store for the static player property; CreatePlayer deletes any previous instance
    /// before assigning a new one, so at most one player is reachable through it.
    /// </summary>
    private static BattlePlayerScript playerScript = null;
    /// <summary>
    /// lvText gets its own font sprite on this object in OnAwake, while lvTextTop is bound to the
    /// HUD's level text; the Lv setter writes the same number to both.
    /// </summary>
    private bsFontSprite		lvText				= new bsFontSprite();
    private bsFontSprite		lvTextTop			= new bsFontSprite();
    /// <summary>
    /// These HUD text sprites are bound to children of PlayerStatus in OnAwake; the matching
    /// property setters rewrite their text on each change, so a setter called before OnAwake has no
    /// bound object to update.
    /// </summary>
    private bsFontSprite		hpText				= new bsFontSprite();
    private bsFontSprite		spText				= new bsFontSprite();
    private bsFontSprite		turnText			= new bsFontSprite();
    private bsFontSprite		scoreText			= new bsFontSprite();
    private bsFontSprite		coinText			= new bsFontSprite();
    private bsFontSprite		floorText			= new bsFontSprite();
    private bsFontSprite		floorTextSuffix			= new bsFontSprite();
    private bsFontSprite		expText				= new bsFontSprite();
    /// <summary>
    /// Poison icon; shown or hidden by the Poison setter and again in OnStart from the current
    /// poison field.
    /// </summary>
    private bsSprite			poisonStatus		= new bsSprite();
    
    /// <summary>
    /// Holds a label in siren mode and is emptied otherwise, while the floor number is blanked in
    /// siren mode (see OnAwake).
    /// </summary>
    private bsFontSprite		sirenText			= new bsFontSprite();
    
    /// <summary>
    /// Gauge maximum follows HpMax and gauge value follows Hp through their setters; spGauge is
    /// kept the same way by SpMax and Sp.
    /// </summary>
    private bsGaugeSprite		hpGauge				= new bsGaugeSprite();
    private bsGaugeSprite		spGauge				= new bsGaugeSprite();

    private bool isWispEnd = false;
    
    /// <summary>
    /// While true, the Hp setter replaces every assigned value with 100 before clamping it to
    /// HpMax; OnAwake resets it to false.
    /// </summary>
    private bool isMuteki = false;

	/// <summary>
	/// Set to true on any call to UseItem or UseSkill, including calls that do nothing; saved and
	/// restored with the run, and read by doGameClear to award the clear-without-item and
	/// clear-without-skill flags.
	/// </summary>
	public bool isUsedItem;
	public bool isUsedSkill;
	/// <summary>
	/// Read once in OnStart: when true the inventory and the used flags are rebuilt from battleSave
	/// instead of giving the starting item, so it must be set before OnStart runs.
	/// </summary>
	public bool isResumeFromSave;

    /// <summary>
    /// Raw backing values; code inside the class sometimes writes these directly (for example Save
    /// reads hp and sp), which skips the clamping and HUD updates done by the matching properties.
    /// </summary>
    private int				lv, exp, gameScore, eye;
    private bool			poison;
    private int				hpMax, hp, spMax, sp;
    private int				job;
    /// <summary>
    /// Remaining stop turns, set to 5 by item 9 or skill 4 and decremented on every turn;
    /// WispTurnCount only advances on a turn whose decrement leaves it at 0.
    /// </summary>
    private int				stopCount;
    private int				wispTurnCount;
    private int battleTurnCount;
    private int floorCount;
    private int enemyKillCount;
    private int				coinCount;
    /// <summary>
    /// Animated effect in progress: -1 means none, 6 a flying fire sprite, 7 or 10 a screen flash.
    /// While it is not -1, OnUpdate passes each frame to UpdateUsingItem and reads no input.
    /// </summary>
    int  usingItemID = -1;
    /// <summary>
    /// Bound in OnAwake to the map child named "Fire"; positioned, rotated and shown by item 6 or
    /// skill 1, then moved by UpdateUsingItem.
    /// </summary>
    bsSprite			fireSprite	= new bsSprite();
    /// <summary>
    /// Tile where the fire last looked for an enemy, starting at -1; the check runs only when the
    /// fire enters a different tile, so an enemy is not hit on every frame the fire spends over its
    /// tile.
    /// </summary>
    int itemCheckX = -1;
    int itemCheckY = -1;
    /// <summary>
    /// The summoned flags are only read and written through their properties here; the defeated
    /// flags are set in EnemyKill, cleared in OnAwake and written out by Save.
    /// </summary>
    private bool isSummoned_Boss1;
    private bool isSummoned_Boss2;
    private bool isSummoned_Boss3;
    private bool isSummoned_Boss4;
    private bool isSummoned_LastBoss;
    private bool isDefeated_Boss1;
    private bool isDefeated_Boss2;
    private bool isDefeated_Boss3;
    private bool isDefeated_Boss4;
    private bool isDefeated_LastBoss;
    /// <summary>
    /// Frames since the current item or skill effect started; reset to 0 by UseItem and UseSkill
    /// and counted up by UpdateUsingItem, where the flash ends at 30 frames.
    /// </summary>
    private int usingItemFrameCount = 0;
    /// <summary>
    /// Incremented in EnemyKill for each boss kill branch.
    /// </summary>
    private int bossKillCount;

    /// <summary>
    /// The component is created through AddComponent in CreatePlayer; this constructor does no
    /// setup, which happens in OnAwake and OnStart.
    /// </summary>
    public BattlePlayerScript ()
	{
    }

    public static BattlePlayerScript player {
        get {
            // Returns null until CreatePlayer has run.
            return playerScript;
        }
    }

    /// <summary>
    /// プレイヤー生成
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static BattlePlayerScript CreatePlayer(int x, int y)
    {
        // Deleting the old player first keeps a single player object when a new run or map creates
        // another one.
        if (playerScript != null)
        {
            playerScript.Delete();
        }

        bsGameObject player = new bsGameObject();
        // The new object is created with the map's game object passed in, then the script is added
        // and placed at the given map tile.
        player.CreateObject (BattleMap.MapObject.gameObject);
        playerScript = player.gameObject.AddComponent<BattlePlayerScript>();
        playerScript.SetPosition(x, y);
		playerScript.transform.localScale = new Vector2 (1.14f, 1.14f);     //Addによる受け渡し用で勝手に拡大表示されるため
        Debug.Log("CreatePlayer:" + playerScript);

        return playerScript;
    }
    /// <summary>
    /// プレイヤー名
    /// </summary>
    /// <value>The name of the player.</value>
    public string PlayerName
    {
        get
        {
            // Read from PlayerPrefs on every access, so text built with it reflects the stored
            // name at that moment; Unity returns an empty string when the key is missing.
            return PlayerPrefs.GetString("USER_NAME");
        }
    }

    /// <summary>
    /// ゲームモード
    /// </summary>
    public static  int GameMode {
        get {
            // Falls back to 0 when the key has never been stored.
            return PlayerPrefs.GetInt ("KEY_GAME_MODE", 0);
        }
    }

    /// <summary>
    /// 難易度
    /// </summary>
    /// <value>0:ノーマル  1:ハード</value>
    public static int Difficulty {
        get {
            // Without a stored value PlayerPrefs returns 0, which the doc comment lists as normal.
            return PlayerPrefs.GetInt ("difficulty");
        }
    }

    /// <summary>
    /// 最後のボス（暫定5or6）
    /// </summary>
    /// <value>The last boss number.</value>
    public static int LastBossNum
    {
        get
        {
            // Constant value; nothing here reads PlayerPrefs or state for it.
            return 5;
        }
    }

    /// <summary>
    /// このプレイヤーのレベル
    /// </summary>
    /// <value>lv</value>
    public int Lv
    {
        get
        {
            return lv;
        }
        set
        {
            // The assigned level is clamped to the job's cap; on reaching the cap the exp HUD is
            // hidden for good, since no code here shows it again. Example: a Fighter set to 41 is
            // stored as 40.
            lv = value;
            if (lv >= getMaxLv())
            {
                lv = getMaxLv();
                bsWindow.FindGuiObject("PlayerStatus/PlayerExp").SetActive(false);
            }
            lvText.text = lv.ToString();
            lvTextTop.text = lv.ToString();
        }
    }

    /// <summary>
    /// レベルの上限を取得
    /// </summary>
    /// <returns>上限レベル</returns>
    public int getMaxLv()
    {
        // Reads JOB from PlayerPrefs rather than the job field; the Job setter writes both, so
        // they agree once OnAwake has set Job. Caps: Fighter or Magician 40, Sage, Ninja or Braver
        // 50, any other job 30.
        int job = PlayerPrefs.GetInt("JOB");
        if(job == ConstUtil.JOB_Fighter || job == ConstUtil.JOB_Magician) {
            return 40;
        }
        else if(job == ConstUtil.JOB_Sage || job == ConstUtil.JOB_Ninja || job == ConstUtil.JOB_Braver) {
            return 50;
        }
        return 30;
    }

    /// <summary>
    /// 現在の経験値
    /// </summary>
    /// <value>The exp.</value>
    public int Exp
    {
        get
        {
            return exp;
        }
        set
        {
            // At the level cap any gain is dropped and exp keeps its old value.
            if (lv >= getMaxLv())
            {
                return;
            }

            exp = value;

            // A loop, so one large gain can raise several levels; each pass subtracts the
            // requirement at the current level before Lv++. Example with multiplier 4 from lv 1,
            // exp 0, gaining 15: need 4 leaves 11 at lv 2, need 8 leaves 3 at lv 3, need 12 stops,
            // and expText shows 9.
            while (exp >= GetNextLvExp())
            {
                // BGM is paused for the level-up sound; OnUpdate restarts it once neither bgm nor
                // Lvup is playing.
                BattleMainScript.Sound.GetSound("bgm").Pause();
                BattleMainScript.Sound.GetSound("Lvup").Play();
                exp -= GetNextLvExp();
                Lv++;
                // Stat growth is applied per level gained, so a multi-level gain applies the job's
                // increments once for each pass.
                setLvUpHPSP();
                BattleMainScript.TextWindow.SetText(PlayerName + "の LVが " + Lv + "に上がった！");
            }

            // Shows the experience still missing for the next level, not the total collected.
            expText.text = (GetNextLvExp() - exp).ToString();
        }
    }

    /// <summary>
    /// Per-job growth on each level-up, e.g. Fighter +9 max HP, +9 HP, +5 max SP. Max HP is raised
    /// before current HP so the Hp setter clamps against the new maximum; current SP is not raised,
    /// but the SpMax setter re-applies Sp.
    /// </summary>
    private void setLvUpHPSP()
    {
        switch (job)
        {        
            case ConstUtil.Job_Adventure:
                {
                    HpMax += 7;
                    // Placed after HpMax so the added points are not cut off by the old maximum.
                    Hp += 7;
                    SpMax += 7;
                }
                break;

            case ConstUtil.JOB_Fighter:
                {
                    HpMax += 9;        
                    Hp += 9;
                    SpMax += 5;
                }
                break;

            case ConstUtil.JOB_Thief:
                {
                    HpMax += 8;        
                    Hp += 8;
                    SpMax += 6;
                }
                break;

            case ConstUtil.JOB_Priest:
                {
                    HpMax += 6;        
                    Hp += 6;
                    SpMax += 8;
                }
                break;

            case ConstUtil.JOB_Magician:
                {
                    HpMax += 5;        
                    Hp += 5;
                    SpMax += 9;
                }
                break;

            case ConstUtil.JOB_Sage:
                {
                    HpMax += 7;        
                    Hp += 7;
                    SpMax += 8;
                }
                break;

            case ConstUtil.JOB_Ninja:
                {
                    HpMax += 8;        
                    Hp += 8;
                    SpMax += 7;
                }
                break;

            case ConstUtil.JOB_Braver:
                {
                    HpMax += 9;        
                    Hp += 9;
                    SpMax += 9;
                }
                break;


            default:
                {
                    HpMax += 7;        
                    Hp += 7;
                    SpMax += 7;
                }
                break;
        }
    }

    /// <summary>
    /// ゲーム内でもらえるスコア
    /// </summary>
    /// <value>The exp.</value>
    public int GameScore
    {
        get
        {
            return gameScore;
        }
        set
        {
            // Plain store with no clamp or HUD; OnAwake resets it to 0.
            gameScore = value;
        }
    }

    // 目つぶし
    public int Eye
        {
            get
            {
                return eye;
            }
            set
            {
                eye = value;
                // The camera's EyeSprite overlay is visible exactly while eye is above 0;
                // OnMoveEnd lowers it by one per step and the blind trap sets 5, so it lasts five
                // steps.
                bsWindow.MainCamera.Find("EyeSprite").SetActive(eye > 0);
            }
        }

        // 毒
        public bool Poison
        {
            get
            {
                return poison;
            }
            set
            {
                poison = value;
                // Keeps the HUD icon in step with the flag; OnMoveEnd applies 1 damage per step
                // while it is set.
                poisonStatus.gameObject.SetActive(poison);
            }
        }

        // HP最大値
        public int HpMax
        {
            get
            {
                return hpMax;
            }
            set
            {
                hpMax = value;
                // Only the gauge maximum changes here: current hp is not clamped and hpText is not
                // redrawn until Hp is next assigned.
                hpGauge.GaugeValueMax = hpMax;
            }
        }

        // HP
        public int Hp
        {
            get
            {
                return hp;
            }
            set
            {
                hp = value;
                // The isMuteki override runs first, so the later clamp and death check see 100
                // instead of the assigned value.
                if(isMuteki) {
                    hp = 100;
                }

                if (hp > HpMax)
                {
                    hp = HpMax;
                }
                else if (hp <= 0)
                {
                    // Zero is the death point: the sprite is hidden and GameOver set. In siren
                    // mode the run always fades to camp with the siren flag; otherwise it fades
                    // only when IS_CONTINUED is above 0, and no scene change starts here when it
                    // is 0.
                    hp = 0;	// 死亡

                sprite.ActiveObject = false;
                BattleMainScript.GameOver = true;

                    if(BattleMap.isSiren)
                {
                        BattleMainScript.Sound.GetSound("bgm").Stop();
                        BattleMainScript.Sound.GetSound("GameOver").Play();
                        StartCoroutine(SceneFadeToCamp(true));
                    }
                    else {

                        // Defaults to 0 when missing, which leaves the game-over state in place
                        // without leaving the scene.
                        int toCamp = PlayerPrefs.GetInt ("IS_CONTINUED", 0);
                        if (toCamp > 0) {
                            BattleMainScript.Sound.GetSound ("bgm").Stop ();
                            BattleMainScript.Sound.GetSound ("GameOver").Play ();          
                            StartCoroutine (SceneFadeToCamp ());
                            
                        }
                    }
                }

                // Text and gauge are refreshed on every assignment, including unchanged values and
                // the death path.
                hpText.text = hp + "/" + HpMax;
                hpGauge.GaugeValue = hp;

                // Integer division sets the warning threshold. Example: HpMax 50 gives 10, so HP
                // 10 or less turns the text window background dark red and 11 or more sets it
                // grey.
                if(hp <= HpMax / 5) {
                    BattleMainScript.TextWindow.BackSprite.color = new Color(0.5f, 0f, 0f, 1f);
                }
                else {
                    BattleMainScript.TextWindow.BackSprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                }

            }
        }

        /// <summary>
        /// Revives after death: shows the sprite and clears GameOver before setting Hp, so the Hp
        /// setter sees a live player and does not repeat the death path; the inventory is then
        /// reset to a single item 0.
        /// </summary>
        public void doContinue()
        {
        sprite.ActiveObject = true;
            BattleMainScript.GameOver = false;
            Hp = HpMax;

            UserItemData.InitItemCount();
            UserItemData.AddItemCount(0, 1);
        }

        // SP最大値
        public int SpMax
        {
            get
            {
                return spMax;
            }
            // Re-assigning Sp re-clamps the current value to the new maximum and redraws the SP
            // text. Example: sp 30 with SpMax lowered to 20 becomes 20.
            set
            {
                spMax = value;
                spGauge.GaugeValueMax = spMax;
                Sp = sp;
            }
        }

        // SP
        public int Sp
        {
            get
            {
                return sp;
            }
            set
            {
                // Range is 0 to spMax, so spending more than is held leaves 0 rather than a
                // negative value.
                sp = value;
                if (sp > spMax)
                {
                    sp = spMax;
                }
                else if (sp < 0)
                {
                    sp = 0;
                }

                spText.text = sp + "/" + spMax;
                spGauge.GaugeValue = sp;
            }
        }

        // 職業
        public int Job
        {
            get
            {
                return job;
            }
            set
            {
                job = value;
                // Persists the job so getMaxLv and OnAwake, which read JOB from PlayerPrefs, see
                // the same value; SceneFadeToCamp later writes 1 there.
                PlayerPrefs.SetInt("JOB", job);
            }
        }

    // 静止カウント
    public int StopCount
        {
            get
            {
                return stopCount;
            }
            set
            {
                stopCount = value;
                // Because it is clamped at 0, repeated decrements leave 0, so once a stop has run
                // out the check after each decrement in OnMoveEnd is true on every turn.
                if (stopCount < 0)
                {
                    // ボスの暗踏みを防止する
                    stopCount = 0;
                }
            }
        }

        // ウィスプ発動カウント
        public int WispTurnCount
        {
            get
            {
                return wispTurnCount;
            }
            set
            {
                // No clamp or HUD; reset to 0 when the floor changes through stairs or item 11.
                wispTurnCount = value;
            }
        }


    //行動したカウント
    public int BattleTurnCount
    {
        get
        {
            return battleTurnCount;
        }
        set
        {
            // Besides the turn text, every assignment regenerates 1 SP through the Sp setter,
            // which clamps it; this includes the reset to 0 in OnAwake.
            battleTurnCount = value;
            turnText.text = battleTurnCount + "ターン";
            Sp++;
        }
    }
    //階層の深さ
    public int FloorCount
    {
        get
        {
            return floorCount;
        }
        set
        {
            // Clamped to 999; in siren mode the floor text is not written, matching the blank set
            // in OnAwake.
            floorCount = value;
            if (floorCount > 999)
            {
                floorCount = 999;
            }

            if (!BattleMap.isSiren)
            {
                floorText.text = floorCount.ToString();
            }
        }
    }
    //戦闘回数
    public int EnemyKillCount
    {
        get
        {
            return enemyKillCount;
        }
        set
        {
            // Capped at 9999999 to keep the count bounded.
            enemyKillCount = value;
            if (enemyKillCount > 9999999)
            {
                enemyKillCount = 9999999;
            }
        }
    }

    // 所持金
    public int CoinCount
        {
            get
            {
                return coinCount;
            }
            set
            {
                // Capped at 999999 before the HUD text is written; the same value is copied to
                // UserData in SceneFadeToCamp and doGameClear.
                coinCount = value;
                if (coinCount > 999999)
                {
                    coinCount = 999999;
                }
                coinText.text = coinCount.ToString();
            }
        }

    /// <summary>
    /// Plain flag store, read and written only through this property in the shown code.
    /// </summary>
    public bool IsSummoned_Boss1
    {
        get
        {
            return isSummoned_Boss1;
        }
        set
        {
            isSummoned_Boss1 = value;
        }
    }

    public bool IsSummoned_Boss2
    {
        get
        {
            return isSummoned_Boss2;
        }
        set
        {
            isSummoned_Boss2 = value;
        }
    }

    public bool IsSummoned_Boss3
    {
        get
        {
            return isSummoned_Boss3;
        }
        set
        {
            isSummoned_Boss3 = value;
        }
    }

    public bool IsSummoned_Boss4
    {
        get
        {
            return isSummoned_Boss4;
        }
        set
        {
            isSummoned_Boss4 = value;
        }
    }

    public bool IsSummoned_LastBoss
    {
        get
        {
            return isSummoned_LastBoss;
        }
        set
        {
            isSummoned_LastBoss = value;
        }
    }

    /// <summary>
    /// Set in EnemyKill by enemy name, written out by Save and cleared in OnAwake.
    /// </summary>
    public bool IsDefeatedBoss1
    {
        get
        {
            return isDefeated_Boss1;
        }
        set
        {
            isDefeated_Boss1 = value;
        }
    }

    public bool IsDefeatedBoss2
    {
        get
        {
            return isDefeated_Boss2;
        }
        set
        {
            isDefeated_Boss2 = value;
        }
    }

    public bool IsDefeatedBoss3
    {
        get
        {
            return isDefeated_Boss3;
        }
        set
        {
            isDefeated_Boss3 = value;
        }
    }

    public bool IsDefeatedBoss4
    {
        get
        {
            return isDefeated_Boss4;
        }
        set
        {
            isDefeated_Boss4 = value;
        }
    }

    public bool IsDefeatedLastBoss
    {
        get
        {
            return isDefeated_LastBoss;
        }
        set
        {
            isDefeated_LastBoss = value;
        }
    }

    /// <summary>
    /// 次のレベルまでの必要経験値を取得する
    /// </summary>
    /// <returns></returns>
    public int GetNextLvExp()
    {
        // From level 50 upward the requirement is 99999; below that it comes from the job formula.
        // Example: Braver at lv 10 needs 10 × 8 = 80.
        if (lv >= 50)
        {
            return 99999;
        }

        return getNextExpByJob();
    }
/// <summary>
    /// キー入力の状態を監視する
    /// </summary>
    void UpdateKey()
    {
        // サウンドボタン
        if (BattleKey.GetKeyStatus(BattleKeyType.SoundOn) == bsTouchStatus.End || BattleKey.GetKeyStatus(BattleKeyType.SoundOff) == bsTouchStatus.End)
        {
            // The sprites are set from the value before it flips and the mute state from the value
            // after, so the toggle always takes effect even while other input is blocked below.
            BattleKey.GetSprite(BattleKeyType.SoundOn).gameObject.SetActive(UserData.Sound);
            BattleKey.GetSprite(BattleKeyType.SoundOff).gameObject.SetActive(!UserData.Sound);
            UserData.Sound = !UserData.Sound;
            BattleMainScript.Sound.Mute = UserData.Sound;
        }

        // After a clear only the sound toggle above still responds.
        if (BattleMainScript.isGameClear)
        {
            return;
        }

        // Input waits until the text window has finished drawing or AutoTextEnd is set, so
        // messages are not skipped by movement.
        if (!BattleMainScript.TextWindow.isTextDrawAll && !BattleMainScript.TextWindow.AutoTextEnd)
        {
            return;
        }

        // No input while the player's step or the boss's move is still running.
        if (isMove || BattleEnemyScript.isBossMove)
        {
            return;
        }

        // B toggles the item window only while the select window is closed, and Select toggles the
        // select window only while the item window is closed, so at most one is open at a time.
        if (!BattleSelectWindowScript.isOpen)
        {
            if (BattleKey.GetKeyStatus(BattleKeyType.ButtonB) == bsTouchStatus.End)
            {
                BattleMainScript.Sound.GetSound("Button").Play();
                if (BattleItemWindowScript.isOpen)
                {
                    BattleItemWindowScript.Close();
                }
                else
                {
                    BattleItemWindowScript.Open();
                }
            }
        }


        if (!BattleItemWindowScript.isOpen)
        {
            if (BattleKey.GetKeyStatus(BattleKeyType.Select) == bsTouchStatus.End)
            {
                BattleMainScript.Sound.GetSound("Button").Play();
                if (BattleSelectWindowScript.isOpen)
                {
                    BattleSelectWindowScript.Close();
                }
                else
                {
                    BattleSelectWindowScript.Open();                    
                }
            }
        }
        
        // While either window is open, direction and A keys are left to that window.
        if (BattleItemWindowScript.isOpen || BattleSelectWindowScript.isOpen)
        {
            return;
        }

        bool isMoved = false;

        // Direction keys only change Way; on a frame with several released, the first in the order
        // Up, Down, Right, Left wins.
        if (BattleKey.GetKeyStatus(BattleKeyType.Up) == bsTouchStatus.End)
        {
            Way = BattleCharacterScript.CharacterWay.Up;
        }
        else if (BattleKey.GetKeyStatus(BattleKeyType.Down) == bsTouchStatus.End)
        {
            Way = BattleCharacterScript.CharacterWay.Down;
        }
        else if (BattleKey.GetKeyStatus(BattleKeyType.Right) == bsTouchStatus.End)
        {
            Way = BattleCharacterScript.CharacterWay.Right;
        }
        else if (BattleKey.GetKeyStatus(BattleKeyType.Left) == bsTouchStatus.End)
        {
            Way = BattleCharacterScript.CharacterWay.Left;
        }
        // A steps one tile in the facing direction; the Move call reports whether the step
        // happened.
        if (BattleKey.GetKeyStatus(BattleKeyType.ButtonA) == bsTouchStatus.End)
        {
            BattleMainScript.Sound.GetSound("Button").Play();
            switch (Way)
            {
                case BattleCharacterScript.CharacterWay.Up:
                    if (MoveUp())
                    {
                        isMoved = true;
                    }
                    break;

                case BattleCharacterScript.CharacterWay.Down:
                    if (MoveDown())
                    {
                        isMoved = true;
                    }
                    break;

                case BattleCharacterScript.CharacterWay.Right:
                    if (MoveRight())
                    {
                        isMoved = true;
                    }
                    break;

                case BattleCharacterScript.CharacterWay.Left:
                    if (MoveLeft())
                    {
                        isMoved = true;
                    }
                    break;
            }

            // The boss acts only after a successful step, so bumping into a wall costs no boss
            // turn.
            if (isMoved)
            {
                BattleEnemyScript.MoveBoss();
            }
        }
    }

	/// <summary>
	/// Copies position, floor, boss and summon-text flags, stats, counters, used flags and
	/// inventory into battleSave and stores it under the key "battleSave"; SetDamage and EnemyKill
	/// call it after each fight.
	/// </summary>
	public void Save(){
		BattleMainScript.battleSave.iPlayerX = MapX;
		BattleMainScript.battleSave.iPlayerY = MapY;
		BattleMainScript.battleSave.iFloor = FloorCount;
        BattleMainScript.battleSave.iBossDefeat1 = IsDefeatedBoss1;
        BattleMainScript.battleSave.iBossDefeat2 = IsDefeatedBoss2;
        BattleMainScript.battleSave.iBossDefeat3 = IsDefeatedBoss3;
        BattleMainScript.battleSave.iBossDefeat4 = IsDefeatedBoss4;
        BattleMainScript.battleSave.iBossDefeatLast = IsDefeatedLastBoss;
        BattleMainScript.battleSave.IsShowedSummonText1 = BattleEnemyData.IsShowedSummonText1;
        BattleMainScript.battleSave.IsShowedSummonText2 = BattleEnemyData.IsShowedSummonText2;
        BattleMainScript.battleSave.IsShowedSummonText3 = BattleEnemyData.IsShowedSummonText3;
        BattleMainScript.battleSave.IsShowedSummonText4 = BattleEnemyData.IsShowedSummonText4;
        BattleMainScript.battleSave.isShowBossSiren = BattleEnemyScript.isShowBossSiren;
		BattleMainScript.battleSave.iLV = lv;
		BattleMainScript.battleSave.iExp = Exp;
		BattleMainScript.battleSave.iHP = hp;
		BattleMainScript.battleSave.iSP = sp;
		BattleMainScript.battleSave.iMAX_HP = HpMax;
		BattleMainScript.battleSave.iMAX_SP = spMax;
		BattleMainScript.battleSave.Poison = Poison;
		BattleMainScript.battleSave.iBattleTurn = BattleTurnCount;
		BattleMainScript.battleSave.iWispTurn = WispTurnCount;
		BattleMainScript.battleSave.iStopCount = StopCount;

		BattleMainScript.battleSave.isUsedItem = isUsedItem;
		BattleMainScript.battleSave.isUsedSkill = isUsedSkill;

		// アイテム所持状況
		if(BattleMainScript.battleSave.itemsList == null){
			BattleMainScript.battleSave.itemsList = new int[ConstUtil.ITEM_TYPE_MAX];
		}

		for(int i = 0; i < ConstUtil.ITEM_TYPE_MAX; i++){
			BattleMainScript.battleSave.itemsList[i] = UserItemData.GetItemCount(i);
		}
		BattleMainScript.battleSave.specialEnemmyList = BattleEnemyScript.SpecialEnemyList;

		ES2.Save<BattleSaveData>(BattleMainScript.battleSave, "battleSave");
	}

    int ItemDrop {
        get {
            return 5;
        }
    }

    /// <summary>
    /// Public entry to the camp transition; isSiren is passed through to SceneFadeToCamp.
    /// </summary>
    public void forceFadeCamp(bool isSiren = false)
    {
        StartCoroutine(SceneFadeToCamp(isSiren));
    }
    /// <summary>
    /// In siren mode a survival count higher than the stored record replaces it and is reported to
    /// the leaderboard keyed by that id. Then coins are copied to UserData and JOB reset to 1,
    /// followed by a 2 second wait, a fade, 0.7 seconds, and loading camp_new.
    /// </summary>
    IEnumerator SceneFadeToCamp(bool isSiren = false)
    {
        if(UserData.SurvivalTurn < player.BattleTurnCount && isSiren) {
               UserData.SurvivalTurn = player.BattleTurnCount;
            	Social.ReportScore(player.BattleTurnCount, "YOUR_LEADERBOARD_ID_SURVIVAL_TURN", (bool success) => {
				});
		}

        UserData.CoinCount = CoinCount;
        // Written before the waits, so the stored job is already 1 during the fade.
        PlayerPrefs.SetInt("JOB", 1);

        yield return new WaitForSeconds(2.0f);

        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade();

        // 0.7秒待機
        yield return new WaitForSeconds(0.7f);

        bsGame.LoadScene("camp_new");
    }

    /// <summary>
    /// Stairs transition: plays the step sound unless muted, fades, and after 0.7 seconds raises
    /// the floor, updates the best floor and builds the next map, so the floor number changes
    /// behind the fade.
    /// </summary>
    IEnumerator SceneFade()
    {
        if (!BattleMainScript.Sound.Mute)
        {
            SoundControl.Instance.playSE("SE_KAIDAN");
        }
        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade();

        // 0.7秒待機
        yield return new WaitForSeconds(0.7f);
        FloorCount++;
        if (FloorCount > UserData.MaxFloor)
        {
            UserData.MaxFloor = FloorCount;
        }
        BattleMap.CreateMap(1, 1, 1, false);
    }

    /// <summary>
    /// Picks a basement index. Siren mode always gives 11. Otherwise floor 20 gives 10, floors 2 to
    /// 19 roll Random.Range(1, 20) (1 to 19), re-rolling 10 or 11 into 12 to 19, and floor 1 or
    /// above 20 keeps 1.
    /// </summary>
    private int getDungeon()
    {
        int basement = 1;
        if (!BattleMap.isSiren)
        {
            if (FloorCount > 1 && FloorCount < 20)
            {
                basement = Random.Range(1, 20);
                if (basement == 10 || basement == 11)
                {
                    //ボスマスのマップを出さないための処理　1〜19が確率あるからボスとかぶらないように
                    basement = Random.Range(12, 20);
                }
            }
            else if (FloorCount == 20)
            {
                basement = 10;
            }
        }
        else
        {
            basement = 11;
        }
        return basement;
    }

    /// <summary>
    /// Only a Thief can avoid a trap, with a 50 percent chance per trapped box.
    /// </summary>
    private bool checkAvoidTrap()
    {
        if (job != ConstUtil.JOB_Thief)
        {
            return false;
        }

        if (Probability.DetectFromPercent(50))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 移動完了時に呼び出す
    /// </summary>
    void OnMoveEnd()
    {
        // Runs after each finished step; the turn increment also restores 1 SP through the
        // BattleTurnCount setter.
        BattleTurnCount++;
        StopCount--;

        if (StopCount == 0)
        {
            WispTurnCount++;
        }

        BattleMainScript.TextWindow.AutoTextEnd = true;

        if (Eye > 0)
        {
            Eye--;
        }

        // Reaching the next-floor tile resets the counter and starts SceneFade, then returns
        // before any spawning, damage or fighting for this step.
        if (BattleMap.isMapNext(player.MapX, player.MapY))
        {
            WispTurnCount = 0;

            StartCoroutine(SceneFade());
            return;
        }

        //敵をポップ
        if (Probability.DetectFromPercent(getDropRate()))
        {
            // The tile just left is always refilled: with getDropRate() percent chance an item
            // box, otherwise an enemy at the map's enemy level.
            BattleItemBoxScript.CreateItemBox(MoveLastMapX, MoveLastMapY, false);
        }
        else
        {
            BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, BattleMap.getEnemyLv());
        }

        // Clears the window so the messages below belong to this step only.
        BattleMainScript.TextWindow.InitText();

        // 毒の沼にいたらダメージをくらう
        int mapDamage = BattleMap.GetMapDamage(MapX, MapY);

        // Tile damage goes through the Hp setter, so a lethal amount starts the game-over path.
        if (mapDamage > 0)
        {
            Hp -= mapDamage;
            BattleMainScript.TextWindow.SetText("どくのぬまで " + mapDamage + " ダメージを うけた");
        }

        // 宝箱
        BattleItemBoxScript itemBox = BattleMap.GetItemBox(MapX, MapY);
        // A box on the tile ends this step at the return below, so poison, boss spawns and contact
        // fights are skipped on any step that lands on a box.
        if (itemBox != null)
        {
            if (itemBox.isOpen)
            {
                BattleMainScript.TextWindow.SetText("たからばこ は からっぽだ...");
            }
            else
            {
                BattleMainScript.Sound.GetSound("ItemGet").Play();

                // The opening line is shown only for BoxType 0.
                if (itemBox.BoxType == 0)
                {
                    BattleMainScript.TextWindow.SetText(PlayerName + " は たからばこ を あけた！");
                }


                //通常のアイテムボックス
                if (!itemBox.isTrap)
                {
                    // Diamonds become coins from getCoin(true): floorCount outside siren mode, or
                    // Lv × 10 inside it. Example: siren mode at Lv 12 gives 120; floor 7 outside
                    // it gives 7.
                    if (itemBox.ItemName == "ダイヤ")
                    {
                        int giveCoin = getCoin(true);
                        if (BattleMap.isSiren)
                        {
                            giveCoin *= 10;
                        }
                        BattleMainScript.TextWindow.SetText(giveCoin.ToString() + "ダイヤを手に入れた！");
                        CoinCount += giveCoin;
                        GameObject.Destroy(itemBox.gameObject);
                        return;
                    }
                    else
                    {
                        // With a full inventory the box is neither opened nor destroyed, so it
                        // stays on the map.
                        if (UserItemData.isItemMax)
                        {
                            BattleMainScript.TextWindow.SetText("しかし、アイテムが いっぱいだ ");
                        }
                        else
                        {
                            itemBox.OpenItemBox();
                            if (!BattleMainScript.Sound.Mute)
                            {
                                SoundControl.Instance.playSE("SE_ITEM");
                            }
                            BattleMainScript.TextWindow.SetText(itemBox.ItemName + " を てにいれた");
                            UserItemData.AddItemCount(itemBox.ItemID, 1);
                            GameObject.Destroy(itemBox.gameObject);
                        }
                    }
                }

                // 宝箱トラップ
                else
                {
                    // The trap is opened and destroyed before the avoidance roll, so an avoided
                    // trap is still used up.
                    itemBox.OpenItemBox();
                    GameObject.Destroy(itemBox.gameObject);
                    if (checkAvoidTrap())
                    {
                        BattleMainScript.TextWindow.SetText("トラップをかいひした！");
                        return;
                    }

                    // The box's ItemID selects the trap effect.
                    switch (itemBox.ItemID)
                    {
                        // 目つぶし
                        case 0:
                            BattleMainScript.Sound.GetSound("Trap").Play();
                            BattleMainScript.TextWindow.SetText("目つぶしのワナだ！");
                            BattleMainScript.TextWindow.SetText("目の前が真っ暗になった！");
                            // Five steps of darkness, counted down in OnMoveEnd.
                            Eye = 5;
                            break;

                        // 毒
                        case 1:
                            BattleMainScript.Sound.GetSound("Trap").Play();
                            BattleMainScript.TextWindow.SetText("毒のきりがふきだした！");
                            BattleMainScript.TextWindow.SetText("毒におかされてしまった！");
                            Poison = true;
                            break;

                        // レベルダウン
                        case 2:
                            BattleMainScript.Sound.GetSound("Trap").Play();
                            BattleMainScript.TextWindow.SetText("呪いにかかった！");
                            // Level 1 is the floor; below 2 the curse only prints a message.
                            if (Lv >= 2)
                            {
                                Lv--;
                                BattleMainScript.TextWindow.SetText("LVが１下がってしまった！");
                            }
                            else
                            {
                                BattleMainScript.TextWindow.SetText("しかし、なにもおこらなかった");
                            }
                            break;

                        // 爆発（HP半減）
                        case 3:
                            BattleMainScript.Sound.GetSound("Bomb").Play();
                            BattleMainScript.TextWindow.SetText("宝箱がばくはつした！");
                            // Half of the current HP, rounded down. Example: HP 15 takes 7 and
                            // leaves 8; HP 1 takes 0, so these traps never kill.
                            int damage0 = Hp / 2;
                            Hp -= damage0;
                            BattleMainScript.TextWindow.SetText(damage0 + "のダメージをうけた！");
                            break;

                        // トラップ（HP半減）
                        case 4:
                            BattleMainScript.Sound.GetSound("Bomb").Play();
                            BattleMainScript.TextWindow.SetText("トラップに引っかかった！");
                            int damage1 = Hp / 2;
                            Hp -= damage1;
                            BattleMainScript.TextWindow.SetText(damage1 + "のダメージをうけた！");
                            break;

                        // モンスター召喚
                        case 5:
                            BattleMainScript.Sound.GetSound("Bomb").Play();
                            BattleMainScript.TextWindow.SetText("モンスターがトラップを踏んだ！");
                            // Plays the sound and prints the message; no further effect follows
                            // here.
                            break;
                    }
                }
            }
            // Every box outcome that reaches this point ends the step here.
            return;
        }

        // 毒
        if (Poison)
        {
            // 1 damage per step, through the Hp setter, so poison alone can bring HP to 0.
            Hp--;
            BattleMainScript.TextWindow.SetText("どくにより" + 1 + " ダメージを うけた");
        }

        //ウィスプ
        createWisp();

        // 夜モードの時は50ターンごとにプレイヤー周辺に敵配置
        if (BattleMap.isSiren && BattleTurnCount % 50 == 0)
        {
            // プレイヤーの足元に敵がいたら、消す（踏み潰しが起こった時のみ消す、通常プレイ時の演出）
            BattleEnemyScript checkEnemy = BattleMap.GetEnemy(MoveLastMapX, MoveLastMapY);
            // Checked after this step's turn increment, so it fires at turns 50, 100 and so on;
            // any enemy already on the vacated tile is removed before a level 50 enemy is placed
            // there.
            if (checkEnemy != null)
            {
                checkEnemy.Delete();
            }
            BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, 50, 7);

           
        }

        // Fights every enemy on the player's tile in turn; it relies on each SetDamage call ending
        // with that enemy's Delete so GetEnemy eventually returns null.
        while (true)
        {
            // 最後に移動したマスにいるモンスターに接触した
            BattleEnemyScript enemy = BattleMap.GetEnemy(MapX, MapY);

            if (enemy == null)
            {
                break;
            }

            SetDamage(enemy);
        }
    }


    /// <summary>
    /// Checks each boss condition in order and spawns the matching boss; each spawn first clears
    /// any enemy on the vacated tile. Boss 1 appears at the fixed tile (4, 1) at level 40, the
    /// others on the vacated tile at 50, 50 and 60. Called after each step and each
    /// non-early-return item use.
    /// </summary>
    private void createWisp()
    {
        if (BattleMap.checkBoss1())
        {
            // プレイヤーの足元に敵がいたら、消す（踏み潰しが起こった時のみ消す、通常プレイ時の演出）
            BattleEnemyScript checkEnemy = BattleMap.GetEnemy(MoveLastMapX, MoveLastMapY);
            if (checkEnemy != null)
            {
                checkEnemy.Delete();
            }
            BattleEnemyScript.CreateEnemy(4, 1, 40, 2);
        }

        if (BattleMap.checkBoss2())
        {
            // プレイヤーの足元に敵がいたら、消す（踏み潰しが起こった時のみ消す、通常プレイ時の演出）
            BattleEnemyScript checkEnemy = BattleMap.GetEnemy(MoveLastMapX, MoveLastMapY);
            if (checkEnemy != null)
            {
                checkEnemy.Delete();
            }
			BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, 50, 1);
        }

        if (BattleMap.checkBoss3())
        {
            // プレイヤーの足元に敵がいたら、消す（踏み潰しが起こった時のみ消す、通常プレイ時の演出）
            BattleEnemyScript checkEnemy = BattleMap.GetEnemy(MoveLastMapX, MoveLastMapY);
            if (checkEnemy != null)
            {
                checkEnemy.Delete();
            }
			BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, 50, 3);
        }
        if (BattleMap.checkBoss4())
        {
            // プレイヤーの足元に敵がいたら、消す（踏み潰しが起こった時のみ消す、通常プレイ時の演出）
            BattleEnemyScript checkEnemy = BattleMap.GetEnemy(MoveLastMapX, MoveLastMapY);
            if (checkEnemy != null)
            {
                checkEnemy.Delete();
            }
			BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, 60, 4);
        }
        if (BattleMap.checkBossLast())
        {
            // プレイヤーの足元に敵がいたら、消す（踏み潰しが起こった時のみ消す、通常プレイ時の演出）
            BattleEnemyScript checkEnemy = BattleMap.GetEnemy(MoveLastMapX, MoveLastMapY);
            if (checkEnemy != null)
            {
                checkEnemy.Delete();
            }
            // The last boss is level 80 in hard mode and 70 otherwise.
            if (BattleMap.isHard)
            {
                Debug.Log("ハードモード");
                BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, 80, 6);
            }
            else
            {
                Debug.Log("ノーマルモード");
                BattleEnemyScript.CreateEnemy(MoveLastMapX, MoveLastMapY, 70, 5);
            }
        }
    }

    /// <summary>
    /// Contact damage depends only on the level gap: 1 when the player is higher, 5 when equal, 10
    /// per level when lower. Example: player Lv 8 against Lv 11 takes 30.
    /// </summary>
    public void SetDamage(BattleEnemyScript enemy)
    {
        // ダメージ量確定
        BattleMainScript.Sound.GetSound("Atk").Play();

        int damage = 0;
        if (Lv > enemy.Lv)
        {
            //ダメージ1
            damage = 1;
        }
        else if (Lv == enemy.Lv)
        {
            //ダメージ5
            damage = 5;
        }
        else
        {
            damage = (enemy.Lv - Lv) * 10;
        }

        // A lethal hit clears the window so only the damage line is shown.
        if (Hp - damage <= 0)
        {
            //死ぬときは勝てない表示
            BattleMainScript.TextWindow.InitText();
        }
        BattleMainScript.TextWindow.SetText(PlayerName + " は " + damage + "ダメージ を うけた！");

        // Applied through the Hp setter, so a result of 0 or less sets GameOver before the branch
        // below.
        Hp -= damage;
        if (Hp > 0)
        {
            //倒す計算
            EnemyKill(enemy);
        }
        else
        {
        // On death the enemy is only deleted: no experience, coins or kill count.
        enemy.Delete(); //死ぬときは敵に与えた効果を消す
        }
        // Saves after every contact fight, whether or not the player survived.
        Save();
    }

    /// <summary>
    /// Handles any defeat: boss types 5 and 6 count as a clear and give no experience. Named bosses
    /// set their defeated flag and coins, wisps give fixed coins, and every kill adds to both kill
    /// counters. The enemy is then deleted, the per-kill getCoin bonus added and the run saved.
    /// </summary>
    public void EnemyKill(BattleEnemyScript enemy)
    {
        bool isGameClear = false;

        //クリア条件
        if (enemy.isBoss == 5 || enemy.isBoss == 6)
        {
            // Clear is decided before the rewards so the experience step below can be skipped.
            isGameClear = true;

        }

        BattleMainScript.TextWindow.SetText(enemy.EnemyName + " を たおした！");

        // コイン獲得
        switch (enemy.EnemyName)
        {
            // ミノタウロス
            case "ミノタウロス":
                IsDefeatedBoss1 = true;
                // A non-zero Bosscoin is returned as is, so the bosses give 1 to 5 coins.
                CoinCount += getCoin(false, 1);
                break;

            // サキュバス
            case "サキュバス":
                IsDefeatedBoss2 = true;
                CoinCount += getCoin(false, 2);
                break;

            // デーモン
            case "デーモン":
                IsDefeatedBoss3 = true;
                CoinCount += getCoin(false, 3);
                break;

            // 勇者のしかばね
            case "勇者のしかばね":
                IsDefeatedBoss4 = true;
                CoinCount += getCoin(false, 4);
                break;

            // 魔王（3つ星）
            case "魔王":
            case "真の支配者":
                IsDefeatedLastBoss = true;
                CoinCount += getCoin(false, 5);
                break;
            //ウィスプ
            case "ブルーウィスプ":
                    // Wisp kills give flat 5, 10 or 15 coins before the per-kill bonus below.
                    CoinCount += 5;
                break;
            case "レッドウィスプ":
                CoinCount += 10;
                break;
            case "イエローウィスプ":
                CoinCount += 15;
                break;

            default:
                break;
        }

        // The UserData counter counts across runs; EnemyKillCount is this run's count and is
        // capped in its setter.
        UserData.EnemyKillCount++;
        EnemyKillCount++;

        if (!isGameClear)
        {
            //倒したときの経験値計算
            int enemyExp = enemy.ExpValue;

            BattleMainScript.TextWindow.SetText(enemyExp + " の けいけんち を かくとく！");
            // Experience may trigger one or more level-ups in the Exp setter.
            Exp += enemyExp;


        }

        if (enemy.isBoss > 0 && enemy.isBoss != 5 && enemy.isBoss != 6)
        {
            // Boss kills other than types 5 and 6 show the boss name and end text and leave
            // AutoTextEnd on, so input resumes without waiting for the text.
            bossKillCount++;
            //四天王を倒した表示
            BattleMainScript.TextWindow.NextLine();
            BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(enemy.isBoss));
            BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyEndText(enemy.isBoss));

            BattleMainScript.TextWindow.AutoTextEnd = true;

        }
        else if (enemy.isBoss == 5 || enemy.isBoss == 8)
        {
            // Leaves AutoTextEnd off, so UpdateKey keeps waiting until the text has fully drawn.
            bossKillCount++;
            //魔王を倒した表示
            BattleMainScript.TextWindow.NextLine();
            BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(enemy.isBoss));
            BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyEndText(enemy.isBoss));

            BattleMainScript.TextWindow.AutoTextEnd = false;
        }
        else if (enemy.isBoss == 6)
        {
            bossKillCount++;
            //魔王を倒した表示
            BattleMainScript.TextWindow.NextLine();
            BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyEndText(enemy.isBoss));

            BattleMainScript.TextWindow.AutoTextEnd = false;
            // A type 6 kill shows only the end text and records DefeatWisp.
            UserData.DefeatWisp = true;
        }

        // ゲームクリア
        if (isGameClear)
        {
            if (enemy.isBoss == 6)
            {
                // A type 6 kill also records DefeatMaou before doGameClear runs.
                UserData.DefeatMaou = true;
            }


            doGameClear();
        }
        // The enemy is deleted after clear handling, so doGameClear still sees it on the map.
        enemy.Delete();
        // コイン獲得
        CoinCount += getCoin();

        Save();
        
    }

    /// <summary>
    /// Stores the clear: best floor, clear count (reported), fastest clear when beaten (reported
    /// and flagged for camp), per-clear PlayerPrefs keys, larger kill count, coins and the
    /// no-item/no-skill flags; isGameClear then stops all but the sound key in UpdateKey.
    /// </summary>
    public void doGameClear()
    {
        if (UserData.MaxFloor < floorCount)
        {
            UserData.MaxFloor = floorCount;
        }

        UserData.ClearCount++;
        
        Social.ReportScore(UserData.ClearCount, "YOUR_LEADERBOARD_ID_CLEAR_COUNT", (bool success) => {
		});
        
        // OnAwake turns a stored 0 into 999, so any clear in fewer than 999 turns sets the first
        // record.
        if (UserData.MinTurn > BattleTurnCount)
        {
            UserData.MinTurn = BattleTurnCount;
            
            // キャンプでお知らせ
            PlayerPrefs.SetInt("NEW_RECORD", 1);
            
            Social.ReportScore(BattleTurnCount, "YOUR_LEADERBOARD_ID_MIN_TURN", (bool success) => {
            });
        }

        PlayerPrefs.SetInt("CLEAR_TURN_NOW", battleTurnCount);
        PlayerPrefs.SetInt("SHOWED_ADS", 0);
        PlayerPrefs.SetInt("NORMAL_CLEAR", 1);
        if (BattleMap.isHard)
        {
            PlayerPrefs.SetInt("KEY_HARD_CLAER", 1);
        }
        else
        {
            PlayerPrefs.SetInt("KEY_HARD_CLAER", 0);
        }

        // Keeps the larger value; UserData.EnemyKillCount is already incremented on each kill in
        // EnemyKill.
        if (UserData.EnemyKillCount < EnemyKillCount)
        {
            UserData.EnemyKillCount = EnemyKillCount;
        }
        UserData.CoinCount = CoinCount;

        // The no-skill flag requires that neither items nor skills were used in the run.
        if (!isUsedSkill && !isUsedItem)
        {
            UserData.ClearWithoutSkill = true;
        }
        if (!isUsedItem)
        {
            UserData.ClearWithoutItem = true;
        }

        BattleMainScript.isGameClear = true;
    }

    /// <summary>
    /// SubItem skips the use message and, below, the turn, consumption and boss move; isUsedItem is
    /// still set.
    /// </summary>
    public void UseItem(int id, bool SubItem = false)
    {
        bool isSkillEffect = true;
        string effectText1 = string.Empty;
        string effectText2 = string.Empty;
        BattleEnemyScript killedEnemy = null;
				
		isUsedItem = true;
		
        if (!SubItem)
        {
            BattleMainScript.TextWindow.SetText(BattleItemData.GetName(id) + "を つかった！");
            BattleMainScript.Sound.GetSound("UseItem").Play();
        }

        switch (id)
        {
            // やくそう
            case 0:
                // The Hp setter clamps to HpMax, so the fixed message can overstate the heal.
                Hp += 50;
                effectText1 = "HPが５０回復した！";
                break;
            // 草
            case 1:
                Hp += 150;
                effectText1 = "HPが１５０回復した！";
                break;
            // 毒消し草
            case 2:
                if (!Poison)
                {
                    effectText1 = "しかし、なにもおこらなかった";
                }
                else
                {
                    Poison = false;
                    effectText1 = "たいちょうが かいふくした";
                }
                break;

            case 3:
                // Only clears darkness when some is left; otherwise it only prints a message but
                // still uses a turn and the item.
                if (Eye == 0)
                {
                    effectText1 = "しかし、なにもおこらなかった";
                }
                else
                {
                    Eye = 0;
                    effectText1 = "くらやみが治った！";
                }
                break;

            case 4:
                Sp += 50;
                effectText1 = "SPが５０回復した！";
                break;

            case 5:
                // Adds exactly the missing experience, so this normally gives one level; at the
                // level cap the Exp setter ignores it.
                Exp += GetNextLvExp() - exp;
                effectText1 = "レベルがあがった！";
                break;

            case 6:
                {
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();
                    // The fire starts 40 units above the character in the y value and is rotated
                    // to the facing; usingItemID 6 hands it to UpdateUsingItem, which moves it
                    // each frame.
                    fireSprite.xy = CharacterObject.xy - new Vector2(0f, 40f);
                    fireSprite.ActiveObject = true;
                    fireSprite.ActiveObject = true;

                    switch (Way)
                    {
                        case BattleCharacterScript.CharacterWay.Up:
                            fireSprite.SetSpin(90f);
                            break;

                        case BattleCharacterScript.CharacterWay.Right:
                            fireSprite.SetSpin(0f);
                            break;

                        case BattleCharacterScript.CharacterWay.Left:
                            fireSprite.SetSpin(180f);
                            break;

                        case BattleCharacterScript.CharacterWay.Down:
                            fireSprite.SetSpin(-90f);
                            break;
                    }
                    usingItemID = 6;
                }
                break;


            case 7:
                {
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();
                    effectText1 = "まわりのてきがよわくなった";
                    // Every enemy above level 1 loses one level, so none goes below 1; usingItemID
                    // 7 then plays a 30-frame flash.
                    for (int i = 0; i < BattleEnemyScript.EnemyList.Count; i++)
                    {
                        if (BattleEnemyScript.EnemyList[i].Lv > 1)
                        {
                            BattleEnemyScript.EnemyList[i].Lv--;
                        }
                    }
                    usingItemID = 7;
                }           
                break;

            // 賢者の石
            case 8:
                // Raises the maximum by a twentieth, rounded down, then heals a twentieth of the
                // new maximum. Example: HpMax 60 becomes 63 and HP rises by 3; below HpMax 20
                // nothing changes.
                HpMax += HpMax / 20;
                Hp += HpMax / 20;
                effectText1 = "さいだいHPがふえた！";
                break;

            // 秒針
            case 9:
                // Five stop turns; the turn handling below takes one at once, leaving 4.
                StopCount = 5;
                effectText1 = "ゆっくりと砂が落ち…やがて時が止まった！";
                break;

            case 10:
                {
                    // Targets only the tile in front. A lower-level enemy is killed and the tile
                    // refilled like a step; any other enemy loses 10 levels, kept at 1 or above.
                    BattleEnemyScript checkEnemy = BattleMap.GetEnemy(FrontMapX, FrontMapY);
                    if (checkEnemy != null)
                    {
                        if (checkEnemy.Lv < Lv)
                        {
                            enemyDamageAnim(checkEnemy);
                            EnemyKill(checkEnemy);
                            //倒した時のアイテム出現
                            if (Probability.DetectFromPercent(getDropRate()))
                            {
                                BattleItemBoxScript.CreateItemBox(FrontMapX, FrontMapY, false);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(FrontMapX, FrontMapY, BattleMap.getEnemyLv());
                            }
                        }
                        else
                        {
                            enemyDamageAnim(checkEnemy);
                            checkEnemy.Lv -= 10;
                            if(checkEnemy.Lv < 1)
                            {
                                checkEnemy.Lv = 1;
                            }
                        }
                    }
                }          
                break;
            // まよいの脱出玉
            case 11:
				// From floor 19 up the item is refused with a message but, through the common path
				// below, still costs a turn and is used up.
				if (FloorCount >= 19) {
					effectText1 = "次の階は不思議な力に守られている！";
				} else {
                    effectText1 = "糸がまるで生きているように次の階へと導く！";
                    WispTurnCount = 0;
                    // The item is consumed and the messages printed here because the return below
                    // skips the shared turn, consumption, boss move and createWisp.
                    UserItemData.AddItemCount(id, -1);
                    StartCoroutine(SceneFade());
                    usingItemFrameCount = 0;
                    if (effectText1 != string.Empty)
                    {
                        BattleMainScript.TextWindow.SetText(effectText1);
                    }

                    if (effectText2 != string.Empty)
                    {
                        BattleMainScript.TextWindow.SetText(effectText2);
                    }
                    return;      
                }
                break;


            default:
                // Unknown ids do nothing and, with isSkillEffect false, cost no turn and no item.
                effectText1 = "しかし、なにもおこらなかった";
                isSkillEffect = false;
                break;
        }

        usingItemFrameCount = 0;

        // 効果量表示
        if (effectText1 != string.Empty)
        {
            BattleMainScript.TextWindow.SetText(effectText1);
        }

        if (effectText2 != string.Empty)
        {
            BattleMainScript.TextWindow.SetText(effectText2);
        }

        // An effective non-sub item counts as a turn with the same stop and wisp bookkeeping as a
        // step, then uses up one item. The boss moves now unless an animated effect is pending;
        // UpdateUsingItem moves it when the effect ends.
        if (isSkillEffect && !SubItem)
        {
            BattleTurnCount++;
            StopCount--;
            if (StopCount == 0)
            {
                WispTurnCount++;
            }
            // 持ち物の中を処理
            UserItemData.AddItemCount(id, -1);

            // 倒した敵がいれば
            if (killedEnemy != null)
            {
                EnemyKill(killedEnemy);
            }

            if(usingItemID == -1) {
                BattleEnemyScript.MoveBoss();
            }
        }
        // Runs after every item use that did not return early, including ones with no effect.
        createWisp();
    }

    /// <summary>
    /// コインの増加量
    /// </summary>
    /// <param name="isBox">宝箱から拾ったものか(デフォルトfalse)</param>
    /// <returns>獲得量</returns>
    private int getCoin(bool isBox = false, int Bosscoin = 0)
    {
        // A non-zero Bosscoin short-circuits. Otherwise the multiplier is 1 in both branches, so
        // siren mode gives Lv, a box outside it gives floorCount, and a kill outside it gives 0.
        // Example: siren mode at Lv 9 gives 9 per kill.
        if (Bosscoin != 0)
        {
            return Bosscoin;
        }

        int coinNum = 0;
        int getCoinLv = 1;

        if (job == ConstUtil.JOB_Thief)
        {
            getCoinLv = 1;
        }
        else
        {
            getCoinLv = 1;
        }

        if (BattleMap.isSiren)
        {
            coinNum = Lv * getCoinLv;
        }
        else
        {
            if (isBox)
            {
                coinNum = floorCount * getCoinLv;
            }
            else
            {
                coinNum = 0;
            }
        }

        return coinNum;
    }

    /// <summary>
    /// ドロップ確率を返す
    /// </summary>
    /// <returns>確率5%〜20%</returns>
    private int getDropRate()
    {
        // Item box chance in percent: 10 normally and 5 in hard mode, doubled for a Thief to 20
        // and 10.
        if (job != ConstUtil.JOB_Thief)
        {
            if(BattleMap.isHard)
            {
                return 5;
            }
            else
            {
                return 10;
            }
        }
        else if (BattleMap.isHard)
        {
            return 10;

        }
        else
        {
            return 20;
        }
    }

    /// <summary>
    /// キャンプ画面へ直接移動
    /// </summary>
    /// <returns></returns>
    IEnumerator returnCamp()
    {
        // Camp transition without the coin copy or JOB reset done by SceneFadeToCamp: 1 second
        // wait, step sound unless muted, fade, 0.7 seconds, load camp_new.
        yield return new WaitForSeconds(1.0f);

        if (!BattleMainScript.Sound.Mute)
        {
            SoundControl.Instance.playSE("SE_KAIDAN");
        }
        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade();

        // 0.7秒待機
        yield return new WaitForSeconds(0.7f);

        bsGame.LoadScene("camp_new");
    }

    /// <summary>
    /// アイテム使用中の処理
    /// </summary>
    void UpdateUsingItem()
    {
        // Called every frame while usingItemID is not -1.
        usingItemFrameCount++;
        
        switch(usingItemID) {
        case 6:
            // The fire moves 5 units per frame in the facing direction; Up lowers y, so map y
            // grows downward.
            switch (Way)
            {
                case BattleCharacterScript.CharacterWay.Up:
                    fireSprite.y -= 5;
                    break;

                case BattleCharacterScript.CharacterWay.Right:
                    fireSprite.x += 5;
                    break;

                case BattleCharacterScript.CharacterWay.Down:
                    fireSprite.y += 5;
                    break;

                case BattleCharacterScript.CharacterWay.Left:
                    fireSprite.x -= 5;
                    break;
            }

            // Integer division by the tile size gives the tile index, which changes only when the
            // fire crosses a tile edge.
            int fireX = fireSprite.x / BattleMap.MAPCIP_SIZE;
            int fireY = fireSprite.y / BattleMap.MAPCIP_SIZE;

            // A blocked tile ends the fire; clearing usingItemID makes the boss move at the end of
            // this frame.
            if(BattleMap.GetMapHitFlag(fireX, fireY)) {
                fireSprite.ActiveObject = false;
                usingItemID = -1;
            }
            else {

                // Each newly entered tile is checked once: a higher-level enemy loses one level,
                // while an enemy at or below the player's level is killed and its tile refilled
                // like a step.
                if(itemCheckX != fireX || itemCheckY != fireY) {
                    itemCheckX = fireX;
                    itemCheckY = fireY;
                    BattleEnemyScript enemy = BattleMap.GetEnemy(fireX, fireY);
                    if(enemy != null) {
                        if(enemy.Lv > Lv) {
                            enemy.Lv--;
                        }
                        else {
                            //倒した時の処理
                            EnemyKill(enemy);
                            if (Probability.DetectFromPercent(getDropRate()))
                            {
                                BattleItemBoxScript.CreateItemBox(fireX, fireY, false);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(fireX, fireY, BattleMap.getEnemyLv());
                            }
                        }
                    }
                }
            }
            break;

        case 7:
                // Alpha alternates between 0 and 0.5 each frame for 30 frames, then the flash is
                // cleared and the effect ends.
                bsWindow.MainCamera.Find("Flash").GetComponent<bsSpriteScript>().color = new Color(0.5f, 0.5f, 0.5f, (usingItemFrameCount % 2) * 0.5f);
                if(usingItemFrameCount >= 30) {
                    usingItemID = -1;
                    bsWindow.MainCamera.Find("Flash").GetComponent<bsSpriteScript>().color = new Color(0.5f, 0.5f, 0.5f, 0f);
                }
            break;
        case 10:
                bsWindow.MainCamera.Find("Flash").GetComponent<bsSpriteScript>().color = new Color(0.5f, 0.5f, 0.5f, (usingItemFrameCount % 2) * 0.5f);
                if(usingItemFrameCount >= 30) {
                    usingItemID = -1;
                    bsWindow.MainCamera.Find("Flash").GetComponent<bsSpriteScript>().color = new Color(0.5f, 0.5f, 0.5f, 0f);
                }
            break;

        }
        
        // usingItemID becomes -1 only on the frame an effect ends, so the boss moves once per
        // animated item or skill.
        if(usingItemID == -1) {
            BattleEnemyScript.MoveBoss();
        }

    }

    /// <summary>
    /// スキルを使用
    /// </summary>
    /// <param name="id"></param>
    public void UseSkill(int id)
    {
        // Skill costs are checked up front; too little SP prints a message and returns with no
        // turn used, though isUsedSkill is already set. Each case deducts its own cost.
        bool isSkillEffect = true;
        string effectText1 = string.Empty;
        string effectText2 = string.Empty;
        BattleEnemyScript killedEnemy = null;
				
		isUsedSkill = true;

        if (Sp >= BattleSkillData.GetCostSP(id))
        {
            BattleMainScript.TextWindow.SetText(BattleSkillData.GetName(id) + "を となえた！");
            BattleMainScript.Sound.GetSound("UseItem").Play();
        }
        else
        {
            BattleMainScript.TextWindow.SetText("SPがたりない！");
            return;
        }

        switch (id)
        {
            // 回復の術
            case 0:
                // With neither darkness nor poison the skill costs no SP and no turn.
                if (Eye == 0 && !Poison)
                {
                    isSkillEffect = false;
                    effectText1 = "しかし、なにもおこらなかった";
                }
                else
                {
                    Sp -= BattleSkillData.GetCostSP(id);
                    Eye = 0;
                    Poison = false;
                    effectText1 = "たいちょうが かいふくした";
                }
                break;

            // 火炎の術
            case 1:
                // Same fire launch as item 6, after paying the cost.
                Sp -= BattleSkillData.GetCostSP(id);
                BattleMainScript.Sound.GetSound("UseStickItem").Play();
                fireSprite.xy = CharacterObject.xy - new Vector2(0f, 40f);
                fireSprite.ActiveObject = true;
                fireSprite.ActiveObject = true;

                switch (Way)
                {
                    case BattleCharacterScript.CharacterWay.Up:
                        fireSprite.SetSpin(90f);
                        break;

                    case BattleCharacterScript.CharacterWay.Right:
                        fireSprite.SetSpin(0f);
                        break;

                    case BattleCharacterScript.CharacterWay.Left:
                        fireSprite.SetSpin(180f);
                        break;

                    case BattleCharacterScript.CharacterWay.Down:
                        fireSprite.SetSpin(-90f);
                        break;
                }

                usingItemID = 6;
                break;

            // 回復の術I
            case 2:
                Sp -= BattleSkillData.GetCostSP(id);
                Hp += 50;
            	effectText1 = "HPが 50 かいふく";
	            break;

            // 結界
            case 3:
                Sp -= BattleSkillData.GetCostSP(id);
                BattleMainScript.Sound.GetSound("UseStickItem").Play();
                effectText1 = "まわりのてきがよわくなった";
                for (int i = 0; i < BattleEnemyScript.EnemyList.Count; i++)
                {
                    if (BattleEnemyScript.EnemyList[i].Lv > 1)
                    {
                        BattleEnemyScript.EnemyList[i].Lv--;
                    }
                }
                usingItemID = 7;
                break;

            // タイム
            case 4:
                effectText1 = "時が止まった！";
                StopCount = 5;

				Sp -= BattleSkillData.GetCostSP(id);
                BattleMainScript.Sound.GetSound("UseStickItem").Play();
                break;

            // 回復の術II
            case 5:
                Sp -= BattleSkillData.GetCostSP(id);
                Hp += 150;
            	effectText1 = "HPが 150 かいふく";
             	break;
         
            case 6:
        	{
                    // useJobSkill deducts SP itself for the listed jobs; for any other job it does
                    // nothing, but the turn below is still counted.
                    useJobSkill(id);
				break;
			}        	

            default:
                effectText1 = "しかし、なにもおこらなかった";
                isSkillEffect = false;
                break;
        }

        usingItemFrameCount = 0;

        // 効果量表示
        if (effectText1 != string.Empty)
        {
            BattleMainScript.TextWindow.SetText(effectText1);
        }

        if (effectText2 != string.Empty)
        {
            BattleMainScript.TextWindow.SetText(effectText2);
        }

        // Unlike UseItem there is no inventory change and no createWisp call; the boss waits for
        // any pending animation as in UseItem.
        if (isSkillEffect)
        {
            // 行動回数を増やす
            BattleTurnCount++;
            StopCount--;

            if (StopCount == 0)
            {
                WispTurnCount++;
            }
                        
            // 倒した敵がいれば
            if (killedEnemy != null)
            {
                EnemyKill(killedEnemy);
            }

            if(usingItemID == -1) {
            BattleEnemyScript.MoveBoss();
            }
        }
    }

	/// <summary>
	/// Dispatches on Job. Fighter strikes the tile in front; Priest restores full HP; Magician
	/// subtracts 3 from every enemy above level 1; Sage kills non-boss enemies on all four sides,
	/// leaving boxes; Ninja kills a non-boss in front; Braver compares levels on all four sides.
	/// </summary>
	void useJobSkill(int id){	    
        switch(Job)
        {
            case ConstUtil.JOB_Fighter:
                {
                    Sp -= BattleSkillData.GetCostSP(id);
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();

                    BattleEnemyScript checkEnemy = BattleMap.GetEnemy(FrontMapX, FrontMapY);
                    if (checkEnemy != null)
                    {
                        // An enemy at or below the player's level dies and its tile is refilled; a
                        // stronger one loses 10 levels, with no lower bound applied here.
                        if (checkEnemy.Lv <= Lv)
                        {
                            enemyDamageAnim(checkEnemy);
                            //倒した時の処理
                            EnemyKill(checkEnemy);
                            if (Probability.DetectFromPercent(getDropRate()))
                            {
                                BattleItemBoxScript.CreateItemBox(FrontMapX, FrontMapY, false);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(FrontMapX, FrontMapY, BattleMap.getEnemyLv());
                            }


                        }
                        else
                        {
                            enemyDamageAnim(checkEnemy);
                            checkEnemy.Lv -= 10;
                        }
                    }
                }
                break;
            case ConstUtil.JOB_Priest:
                {
                    // Full heal through the Hp setter; no animation is set, so the boss moves at
                    // once in UseSkill.
                    Hp = hpMax;
                    Sp -= BattleSkillData.GetCostSP(id);
                }
                break;
            case ConstUtil.JOB_Magician:
                {
                    Sp -= BattleSkillData.GetCostSP(id);
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();

                    for (int i = 0; i < BattleEnemyScript.EnemyList.Count; i++)
                    {
                        if (BattleEnemyScript.EnemyList[i].Lv > 1)
                        {
                            BattleEnemyScript.EnemyList[i].Lv -= 3;
                        }
                    }
                    usingItemID = 7;
                }
                break;
            case ConstUtil.JOB_Sage:
                {
                    Sp -= BattleSkillData.GetCostSP(id);
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();

                    BattleEnemyScript checkEnemy1 = BattleMap.GetEnemy(FrontMapX, FrontMapY);
                    BattleEnemyScript checkEnemy2 = BattleMap.GetEnemy(BackMapX, BackMapY);
                    BattleEnemyScript checkEnemy3 = BattleMap.GetEnemy(RightMapX, RightMapY);
                    BattleEnemyScript checkEnemy4 = BattleMap.GetEnemy(LeftMapX, LeftMapY);
                    if (checkEnemy1 != null)
                    {
                        if(checkEnemy1.isBoss == 0)
                        {

                            enemyDamageAnim(checkEnemy1);
                            //倒した時の処理
                            EnemyKill(checkEnemy1);
                            // Every Sage kill leaves a box on that tile, with no drop roll.
                            BattleItemBoxScript.CreateItemBox(FrontMapX, FrontMapY);
                        }
                    }
                    if (checkEnemy2 != null)
                    {
                        if (checkEnemy2.isBoss == 0)
                        {
                            enemyDamageAnim(checkEnemy2);
                            //倒した時の処理
                            EnemyKill(checkEnemy2);
                            BattleItemBoxScript.CreateItemBox(BackMapX, BackMapY);
                        }
                    }
                    if (checkEnemy3 != null)
                    {
                        if (checkEnemy3.isBoss == 0)
                        {
                            enemyDamageAnim(checkEnemy3);
                            //倒した時の処理
                            EnemyKill(checkEnemy3);
                            BattleItemBoxScript.CreateItemBox(RightMapX, RightMapY);
                        }
                    }
                    if (checkEnemy4 != null)
                    {
                        if (checkEnemy4.isBoss == 0)
                        {
                            enemyDamageAnim(checkEnemy4);
                            //倒した時の処理
                            EnemyKill(checkEnemy4);
                            BattleItemBoxScript.CreateItemBox(LeftMapX, LeftMapY);
                        }
                    }


                    usingItemID = 7;

                }
                break;
            case ConstUtil.JOB_Ninja:
                {
                    Sp -= BattleSkillData.GetCostSP(id);
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();

                    BattleEnemyScript checkEnemy = BattleMap.GetEnemy(FrontMapX, FrontMapY);
                    if (checkEnemy != null)
                    {
                        if (checkEnemy.isBoss == 0)
                        {
                            enemyDamageAnim(checkEnemy);
                            EnemyKill(checkEnemy);
                            // Uses a fixed 10 percent box chance rather than getDropRate.
                            if (Probability.DetectFromPercent(10))
                            {
                                BattleItemBoxScript.CreateItemBox(FrontMapX, FrontMapY);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(FrontMapX, FrontMapY, BattleMap.getEnemyLv());
                            }
                        }
                    }
                    usingItemID = 7;

                }
                break;
            case ConstUtil.JOB_Braver:
                {
                    Sp -= BattleSkillData.GetCostSP(id);
                    BattleMainScript.Sound.GetSound("UseStickItem").Play();

                    BattleEnemyScript checkEnemy1 = BattleMap.GetEnemy(FrontMapX, FrontMapY);
                    BattleEnemyScript checkEnemy2 = BattleMap.GetEnemy(BackMapX, BackMapY);
                    BattleEnemyScript checkEnemy3 = BattleMap.GetEnemy(RightMapX, RightMapY);
                    BattleEnemyScript checkEnemy4 = BattleMap.GetEnemy(LeftMapX, LeftMapY);
                    if (checkEnemy1 != null)
                    {
                        // Each side is handled on its own: at or below the player's level dies and
                        // its tile is refilled, higher loses 10 levels.
                        if (checkEnemy1.Lv <= Lv)
                        {
                            enemyDamageAnim(checkEnemy1);
                            EnemyKill(checkEnemy1);
                            if (Probability.DetectFromPercent(10))
                            {
                                BattleItemBoxScript.CreateItemBox(FrontMapX, FrontMapY);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(FrontMapX, FrontMapY, BattleMap.getEnemyLv());
                            }
                        }
                        else
                        {
                            enemyDamageAnim(checkEnemy1);
                            checkEnemy1.Lv -= 10;
                        }
                    }
                    if (checkEnemy2 != null)
                    {
                        if (checkEnemy2.Lv <= Lv)
                        {
                            enemyDamageAnim(checkEnemy2);
                            EnemyKill(checkEnemy2);
                            if (Probability.DetectFromPercent(10))
                            {
                                BattleItemBoxScript.CreateItemBox(BackMapX, BackMapY);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(BackMapX, BackMapY, BattleMap.getEnemyLv());
                            }
                        }
                        else
                        {
                            enemyDamageAnim(checkEnemy2);
                            checkEnemy2.Lv -= 10;
                        }
                    }
                    if (checkEnemy3 != null)
                    {
                        if (checkEnemy3.Lv <= Lv)
                        {
                            enemyDamageAnim(checkEnemy3);
                            EnemyKill(checkEnemy3);
                            if (Probability.DetectFromPercent(10))
                            {
                                BattleItemBoxScript.CreateItemBox(RightMapX, RightMapY);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(RightMapX, RightMapY, BattleMap.getEnemyLv());
                            }
                        }
                        else
                        {
                            enemyDamageAnim(checkEnemy3);
                            checkEnemy3.Lv -= 10;
                        }
                    }
                    if (checkEnemy4 != null)
                    {
                        if (checkEnemy4.Lv <= Lv)
                        {
                            enemyDamageAnim(checkEnemy4);
                            EnemyKill(checkEnemy4);
                            if (Probability.DetectFromPercent(10))
                            {
                                BattleItemBoxScript.CreateItemBox(LeftMapX, LeftMapY);
                            }
                            else
                            {
                                BattleEnemyScript.CreateEnemy(LeftMapX, LeftMapY, BattleMap.getEnemyLv());
                            }
                        }
                        else
                        {
                            enemyDamageAnim(checkEnemy4);
                            checkEnemy4.Lv -= 10;
                        }
                    }
                                        //四方を調べる関数(フィールド以外は調べない)レベル比較 (レベルが上なら減らす それ以下なら殺す)　ドロップ率10%

                    usingItemID = 7;

                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 敵ダメージアニメーション
    /// </summary>
    /// <param name="enemy"></param>
    private void enemyDamageAnim(BattleEnemyScript enemy)
    {
        // Spawns a one-off 80 × 80 defeat animation under the map object at the enemy's position
        // pushed 1 unit in z, pivoted at bottom centre and sorted one above the enemy sprite.
        bsAnimationScript enemyDamageEffect = BattleMainScript.Anime.CreateAnimetion(BattleMap.MapObject.gameObject,
            bsGame.GetTextureSetting("DotTexture", "EnemyDefeat"), 
            enemy.CharacterObject.position + new Vector3(0f, 0f, 1f), 
            new Vector2(80f, 80f), false);
        enemyDamageEffect.TexturePivot = new Vector2(0.5f, 1.0f);
        enemyDamageEffect.SortingOrder = enemy.sprite.SortingOrder + 1;
    }
    


    /// <summary>
    /// 初期化：Awake
    /// </summary>
    void OnAwake()
    {
        // Initialisation order matters: HUD objects are bound before any setter writes to them,
        // Job before init_HPSP (which reads the job field), HpMax before Hp so the clamp uses it,
        // and Lv = 1 before Exp = 0, since with lv still 0 the requirement is 0 and Exp = 0 would
        // count as a level-up.
        isMuteki = false;

        // KeyType 0 selects the right-hand layout; any other value the left-hand one.
        int keyType = UserData.KeyType;
        if (keyType == 0)
        {
            BattleKey.KeyType = BattleKeyType_Type.RightKey;
        }
        else
        {
            BattleKey.KeyType = BattleKeyType_Type.LeftKey;
        }

        // Sound key sprites start shown according to the stored sound flag, the same pairing
        // UpdateKey uses.
        BattleKey.GetSprite(BattleKeyType.SoundOn).gameObject.SetActive(!UserData.Sound);
        BattleKey.GetSprite(BattleKeyType.SoundOff).gameObject.SetActive(UserData.Sound);
        
        lvTextTop.gameObject = bsWindow.FindGuiObject("PlayerStatus/PlayerLvText");
        hpText.gameObject = bsWindow.FindGuiObject("PlayerStatus/PlayerHp/Text");
        turnText.gameObject = bsWindow.FindGuiObject("PlayerStatus/TurnCountText");
        hpGauge.gameObject = bsWindow.FindGuiObject("PlayerStatus/PlayerHp/Gauge");
        spText.gameObject = bsWindow.FindGuiObject("PlayerStatus/PlayerSp/Text");
        spGauge.gameObject = bsWindow.FindGuiObject("PlayerStatus/PlayerSp/Gauge");
        floorText.gameObject = bsWindow.FindGuiObject("PlayerStatus/FloorText");
        floorTextSuffix.gameObject = bsWindow.FindGuiObject("PlayerStatus/FloorText/FloorTextSuffix");
        coinText.gameObject = bsWindow.FindGuiObject("PlayerStatus/CoinText");
        expText.gameObject = bsWindow.FindGuiObject("PlayerStatus/PlayerExp/Text");
        poisonStatus.gameObject = bsWindow.FindGuiObject("PlayerStatus/PoisonIcon");
        sirenText.gameObject = bsWindow.FindGuiObject("PlayerStatus/SirenText");

        spGauge.SortingOrder = 10;
        hpGauge.SortingOrder = 10;
        sprite.SortingOrder = 6;

        // The level text is created on the player object itself, anchored lower-left with a 2-unit
        // shadow.
        lvText.CreateFontSprite(this.gameObject);
        lvText.SortingOrder = 8;
        lvText.FontSize = 24;
        lvText.TextMeshData.anchor = TextAnchor.LowerLeft;
        lvText.CreateShadowFontSprite(new Vector2(2,2));

        bsWindow.FindGuiObject("PlayerStatus/PlayerNameText").GetComponent<bsFontSpriteScript>().text = PlayerName;

        // The sprite texture is chosen by job number, defaulting to 1 when JOB is missing.
        int job = PlayerPrefs.GetInt("JOB", 1);
        sprite.SetTexture(bsGame.GetTextureSetting("DotTexture", "player" + job));
        sprite.SetSize(64, 64);

        fireSprite.gameObject = BattleMap.MapObject.Find("Fire");

        // Siren mode blanks the floor number and shows the siren label; otherwise the label is
        // empty.
        if (BattleMap.isSiren)
        {
            floorText.text = string.Empty;
            floorTextSuffix.text = string.Empty;
            sirenText.text = "地底";
        }
        else
        {
            sirenText.text = string.Empty;
        }

        // 職業
        Job = PlayerPrefs.GetInt("JOB", 1);
        // Base HP and SP for the job just stored.
        init_HPSP();


        // HP・SPゲージの初期化
        hpGauge.GaugeValueMax = hpMax;
        hpGauge.GaugeValue = hpMax;
        // Starts at full HP through the setter, which also redraws the HP text and sets the window
        // colour.
        Hp = hpMax;

        spGauge.GaugeValueMax = spMax;
        spGauge.GaugeValue = spMax;
        Sp = spMax;

        Lv = 1;
        Exp = 0;
        GameScore = 0;
        // This assignment also adds 1 SP, which the clamp absorbs at full SP.
        BattleTurnCount = 0;
        WispTurnCount = 0;
        StopCount = 0;
        FloorCount = 1;
        // Stored zeros are replaced so the records compare sensibly later: best floor starts at 1
        // and fastest clear at 999.
        if (UserData.MaxFloor == 0)
        {
            UserData.MaxFloor = 1;
        }

        if (UserData.MinTurn == 0)
        {
            UserData.MinTurn = 999;
        }
        // Coins carry over from UserData rather than starting at 0.
        CoinCount = UserData.CoinCount;

        // One chained assignment clears all five defeated flags for a new run.
        isDefeated_LastBoss =
        IsDefeatedBoss4 =
        IsDefeatedBoss3 =
        IsDefeatedBoss2 =
        IsDefeatedBoss1 = false;

        isUsedSkill =
		isUsedItem = false;
    }

    /// <summary>
    /// Hp、SPの初期値をJOBごとに設定
    /// </summary>
    void init_HPSP()
    {
        // Starting stats per job, e.g. Fighter 50 HP and 15 SP, Magician 30 and 35, Braver 50 and
        // 35; Adventure and unknown jobs get 40 and 25.
        switch (job)
        {        
        case ConstUtil.Job_Adventure:
            HpMax = 40;
            SpMax = 25;
            break;
            
        case ConstUtil.JOB_Fighter:
            HpMax = 50;
            SpMax = 15;
            break;
            
        case ConstUtil.JOB_Thief:
            HpMax = 45;
            SpMax = 20;
            break;
            
        case ConstUtil.JOB_Priest:
            HpMax = 35;
            SpMax = 30;
            break;
            
        case ConstUtil.JOB_Magician:
            HpMax = 30;
            SpMax = 35;
            break;
            
        case ConstUtil.JOB_Sage:
            HpMax = 40;
            SpMax = 30;
            break;
            
        case ConstUtil.JOB_Ninja:
            HpMax = 45;
            SpMax = 25;
            break;
            
        case ConstUtil.JOB_Braver:
            HpMax = 50;
            SpMax = 35;
            break;
            
            
        default:
            HpMax = 40;
            SpMax = 25;
            break;
        }
    }

    /// <summary>
    /// 次のLvUpまでの経験値計算
    /// </summary>
    /// <returns>必要経験値</returns>
    private int getNextExpByJob()
    {
        // Requirement is the current level times a job multiplier: 4 for Adventure and unknown
        // jobs, 5 for Thief and Priest, 6 for Fighter and Magician, 7 for Sage and Ninja, 8 for
        // Braver. Example: Sage at lv 12 needs 84.
        int nextLvExp = 0;


        // 今のレベルから次のレベルに上がるのに必要な経験値
        switch (job)
        {
            case ConstUtil.Job_Adventure:
                nextLvExp = lv * 4;
                break;
            case ConstUtil.JOB_Fighter:
                nextLvExp = lv * 6;
                break;
            case ConstUtil.JOB_Thief:
                nextLvExp = lv * 5;
                break;
            case ConstUtil.JOB_Priest:
                nextLvExp = lv * 5;
                break;
            case ConstUtil.JOB_Magician:
                nextLvExp = lv * 6;
                break;

            case ConstUtil.JOB_Sage:
                nextLvExp = lv * 7;
                break;

            case ConstUtil.JOB_Ninja:
                nextLvExp = lv * 7;
                break;

            case ConstUtil.JOB_Braver:
                nextLvExp = lv * 8;
                break;

            default:
                nextLvExp = lv * 4;
                break;
        }

        return nextLvExp;

    }


    /// <summary>
    /// 初期化：Start
    /// </summary>
    void OnStart()
    {
        // Every start clears the inventory first.
        UserItemData.InitItemCount();

		// 保存から続ける以外
		if (!isResumeFromSave) {
			// A fresh run gets one item 0 plus any stored REWARD_ITEM; the key is deleted
			// afterwards, so a reward is given once.
			UserItemData.AddItemCount (0, 1);

			// 死亡後のレアドロ
			int reward = PlayerPrefs.GetInt ("REWARD_ITEM", -1);
			if (reward != -1) {
				UserItemData.AddItemCount (reward, 1);
			}
			PlayerPrefs.DeleteKey ("REWARD_ITEM");

            isUsedItem =
            isUsedSkill = false;

            poisonStatus.gameObject.SetActive (poison);
		} else {
            // Resuming rebuilds counts from battleSave.itemsList, which must already hold
            // ITEM_TYPE_MAX entries; zero entries are skipped.
            UserItemData.InitItemCount();
            for (int i = 0; i < ConstUtil.ITEM_TYPE_MAX; i++) {
                if (BattleMainScript.battleSave.itemsList[i] != 0) {
                    UserItemData.AddItemCount (i, BattleMainScript.battleSave.itemsList[i]);
                }
            }

            poisonStatus.gameObject.SetActive (poison);

			// Restoring the used flags keeps the no-item and no-skill clear awards honest across a
			// resume.
			isUsedItem = BattleMainScript.battleSave.isUsedItem;
			isUsedSkill = BattleMainScript.battleSave.isUsedSkill;

		}
    }

    /// <summary>
    /// 更新：Update
    /// </summary>
    void OnUpdate()
    {
        // Restarts BGM whenever it and the level-up sound have both stopped during play. A dead
        // player only keeps the text window waiting; an active effect takes the whole frame; a tap
        // that starts outside the keys dims the message window. The sprite then shows column 0 for
        // 16 frames and 1 for the next 16, on the row for Way.
        if (!BattleMainScript.isGameClear && !BattleMainScript.GameOver && !BattleMainScript.Sound.GetSound("bgm").isPlaying && !BattleMainScript.Sound.GetSound("Lvup").isPlaying)
        {
            BattleMainScript.Sound.GetSound("bgm").Play();
        }

        if (Hp <= 0)
        {
            // With HP at 0 the input and effect handling below never run.
            BattleMainScript.TextWindow.AutoTextEnd = false;
            return;
        }

        if(usingItemID != -1) {
            UpdateUsingItem();
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A tap starting on any on-screen key is left to UpdateKey instead of dimming the text
            // window.
            if (BattleKey.GetKeyStatus(BattleKeyType.ButtonA) == bsTouchStatus.Start
                || BattleKey.GetKeyStatus(BattleKeyType.ButtonB) == bsTouchStatus.Start
                || BattleKey.GetKeyStatus(BattleKeyType.Select) == bsTouchStatus.Start
                || BattleKey.GetKeyStatus(BattleKeyType.Up) == bsTouchStatus.Start
                || BattleKey.GetKeyStatus(BattleKeyType.Down) == bsTouchStatus.Start
                || BattleKey.GetKeyStatus(BattleKeyType.Left) == bsTouchStatus.Start
                || BattleKey.GetKeyStatus(BattleKeyType.Right) == bsTouchStatus.Start
                )
            {
                return;
            }

            if (!BattleMainScript.isGameClear) {
                // After a clear the window stays visible so the end text can be read.
                BattleMainScript.TextWindow.setAlpha(0f);
                BattleMainScript.TextWindow.FontColor = new Color(1f, 1f, 1f, 0f);
            }



        }

        // キー入力監視
        UpdateKey();

        // プレイヤー画像の進行方向を切り替え
        sprite.SetUV(FrameCount % 32 / 16, (int)Way);
    }

    /// <summary>
    /// メッセージウインドーを暗くする
    /// </summary>
    void hideMsgWindow()
    {
        // Same dimming as a tap in OnUpdate: window and text alpha set to 0.
        BattleMainScript.TextWindow.setAlpha(0f);
        BattleMainScript.TextWindow.FontColor = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// メッセージウインドーを明るくする
    /// </summary>
    void showMsgWindow()
    {
        // Reverses the dimming by setting both window and text alpha back to 1.
        BattleMainScript.TextWindow.setAlpha(1f);
        BattleMainScript.TextWindow.FontColor = new Color(1f, 1f, 1f, 1f);
    }
}
