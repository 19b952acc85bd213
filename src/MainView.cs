/*
 * Drives the screen of a grid tile-clearing game, turning each DPopManager state change into NGUI
 * objects, LeanTween animations, sounds and panels. Assigning Manager starts OnManagerChange,
 * which picks how to initialize the board (a saved game, the revival snapshot, a fixed tutorial
 * layout or a fresh level), creates one GoPopItem per model item and starts an idle hint timer.
 * Taps go from Item_Click into the manager; OnItemClick or OnItemRefresh then mirror the result,
 * and OnItemComplete either restarts the hint timer or runs the end-of-level sequence. Panels are
 * shown and hidden only by moving them between goShowPos and goHidePos, and several handlers test
 * that position to learn which panel is open. Game-wide counters and flags live in MgtCore and are
 * read and written from many handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Love.Pop;

/// <summary>
/// Awake, Start and Update each call the base version before doing their own work.
/// </summary>
public class MainView : GoBase
{
    /// <summary>
    /// Scale the sprite of a hinted piece pulses down to and back from in StartFlashingItem;
    /// StopFlashingItem puts it back to 1.
    /// </summary>
    private const float FLASHING_ITEM_SCALE = 0.78f;

    public GameObject goPopItemPrefab;
    public GameObject goPopItemContain;
    public GoLevel goLevelContain;
    /// <summary>
    /// Panels are hidden by moving them to this local position rather than by deactivating them.
    /// Close_Click, Item_Click and the revival handlers compare positions with goShowPos to tell
    /// whether a panel is open, so every show or hide must assign exactly one of these two values.
    /// </summary>
    public Vector3 goHidePos;
    public Vector3 goShowPos;
    public GoBonus goBonusContain;
    public GoNumber number_hight_score;

    public GameObject goPopEffectPrefab;
    public GameObject goPopEffectContain;

    public GameObject goPopHUDPrefab;
    public GameObject goPopHUDContain;
    /// <summary>
    /// Local end point of every score label's flight in CreateHUD; its y also bounds the random
    /// middle points of that path.
    /// </summary>
    public Vector3 goPopHUDPos;

    public UISprite goPass;

    public UIProgressBar goSkill;
    public UILabel goSkillText;

    public GoButton button_sound;
    public GoButton button_help;
    public GoButton button_back;

    public GoInfo goInfoContain;
    public GoTip goTipContain;

    public GoLevelUp goLevelUpContain;
    public GoLevelOver goLevelOverContain;
    public GoLevelHight goLevelHightContain;

    public GoBack goBackContain;
    public GoHelp goHelpContain;

    public GoShop goShopContain;
    public GoSale goSaleContain;

    public GoDaoJu goDaoJuContain;

    public GoUseMagic goUseMagic;
    public GoUseRefresh goUseRefresh;
    public GoUseRevival goUseRevival;

    public GoTutorial1 goTutorial1;
    public GoTutorial2 goTutorial2;
    public GoTutorial3 goTutorial3;

    /// <summary>
    /// Set by Close_Click so Update can tell whether Escape closed a panel (play a click) or found
    /// none open (forward to the back button).
    /// </summary>
    private bool hasClosed;
    /// <summary>
    /// Pieces pulsing as a hint right now. WaitFlashing fills it and StopWaitFlashing empties it,
    /// which has to happen before pieces are destroyed or moved so their tweens are cancelled
    /// first.
    /// </summary>
    private List<GoPopItem> flashingItemList = new List<GoPopItem>();

    /// <summary>
    /// Sound and volume for a clear. OnItemClick sets them by the number of cleared pieces and
    /// leaves them as they are for a count below its lowest tier, so such a tap reuses the last
    /// tier.
    /// </summary>
    private int playSoundItemIndex = 5;
    private float playSoundItemVolume = 0.3f;

    /// <summary>
    /// View objects for the pieces still on the board. OnManagerChange rebuilds it, OnItemClick
    /// removes cleared pieces and SortGoPopItemList reorders it; FindGoPopItem searches it one by
    /// one.
    /// </summary>
    private List<GoPopItem> GoPopItemList { get; set; }

    /// <summary>
    /// Snapshot of score, level and special progress taken when each level starts. Revival
    /// re-initializes the manager from it, so a revived game replays the current level from the
    /// score it began with.
    /// </summary>
    private MgtCorePref Pref { get; set; }

    private DPopManager manager;
    /// <summary>
    /// Every assignment, including self-assignment in Revival_Click and after a level-up, starts a
    /// new run of OnManagerChange, which re-initializes this same manager and rebuilds the board.
    /// </summary>
    public DPopManager Manager
    {
        get { return manager; }
        set
        {
            manager = value;
            StartCoroutine(OnManagerChange());
        }
    }
    /// <summary>
    /// True only during the Manager self-assignment in Revival_Click. This works because
    /// StartCoroutine runs OnManagerChange up to its first yield before returning, and the Init
    /// branch is chosen before any yield.
    /// </summary>
    private bool revival;

    /// <summary>
    /// Makes the saved game in MgtCore.Pref resume at most once for this view.
    /// </summary>
    private bool load_pref = false;

    /// <summary>
    /// Result of the revival purchase made inside OnItemComplete: null while the payment callback
    /// is pending, then true on success or false when the pay data comes back empty.
    /// </summary>
    private bool? revivalPay;

    /// <summary>
    /// Runs on every Manager assignment. It hides the result panels and the board, shows the tips
    /// panel while the board is set up, shows the level banner for one second unless
    /// MgtCore.SkipLevelInfoOnce is set, and then builds the piece views. The branches are tested
    /// in order, so a pending saved game wins over revival and revival wins over the tutorials.
    /// </summary>
    private IEnumerator OnManagerChange()
    {
        goLevelUpContain.transform.localPosition = goHidePos;
        goLevelOverContain.transform.localPosition = goHidePos;
        goLevelHightContain.transform.localPosition = goHidePos;

        goPopItemContain.transform.localPosition = goHidePos;
        goInfoContain.transform.localPosition = goHidePos;
        goTipContain.transform.localPosition = goShowPos;
        goTipContain.SetValue(MgtCore.GameTips);

        if (MgtCore.Pref != null && !load_pref)
        {
            // The level is taken from the saved game before Init so MgtCore and the manager agree.
            // Clearing MgtCore.Pref and setting load_pref keep later Manager assignments from
            // loading it again.
            MgtCore.Level = MgtCore.Pref.Level;

            Manager.Init(9, 9, 5, MgtCore.Level, MgtCore.Pref.Score, MgtCore.Pref.SpecialProgress, MgtCore.Pref.ItemList);

            load_pref = true;
            MgtCore.Pref = null;
        }
        else if (revival)
        {
            // Revival reuses the snapshot taken when this level began and passes no item list, so
            // the manager is not handed the old board.
            Manager.Init(9, 9, 5, Pref.Level, Pref.Score, Pref.SpecialProgress);
        }
        else if (MgtCore.Level == 1 && !MgtCore.Tutorial.Step1)
        {
            // The embedded XML is deserialized into DPopItem entries with X, Y and Color values
            // and passed to Init instead of letting the manager build a board.
            List<DPopItem> tutorialItemList = GSCore.String2Object<List<DPopItem>>(
@"
<ArrayOfDPopItem>
  <DPopItem>
    <X>0</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>0</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>0</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>0</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>1</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>1</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>1</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>1</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>1</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>1</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>1</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>2</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>2</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>2</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>3</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>3</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>3</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>3</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>4</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>4</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>4</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>4</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>4</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>4</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>5</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>5</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>5</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>5</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>5</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>6</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>6</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>6</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>6</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>6</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>7</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>7</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>8</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>8</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>8</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
</ArrayOfDPopItem>
");
            Manager.Init(9, 9, 5, MgtCore.Level, tutorialItemList);

            goTutorial1.transform.localPosition = goShowPos;
            // The overlay receives the piece prefab and a callback that hides the overlay and then
            // runs the normal Item_Click for the tapped object.
            goTutorial1.SetAction((go) =>
                {
                    goTutorial1.transform.localPosition = goHidePos;

                    Item_Click(go);
                }, goPopItemPrefab);

            MgtCore.Tutorial.Step1 = true;
            // Step1 is set on the object the getter returns; assigning that object back to the
            // property makes its setter run with the changed flag.
            MgtCore.Tutorial = MgtCore.Tutorial;
        }
        else if (MgtCore.Level == 2 && !MgtCore.Tutorial.Step2)
        {
            List<DPopItem> tutorialItemList = GSCore.String2Object<List<DPopItem>>(
@"
<ArrayOfDPopItem>
  <DPopItem>
    <X>0</X>
    <Y>0</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>0</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>0</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>0</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>0</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>1</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>1</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>1</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>1</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>1</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>2</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>2</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>3</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>3</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>3</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>4</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>4</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>4</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>5</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>5</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>5</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>5</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>5</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>5</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>5</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>5</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>7</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>8</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>8</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>8</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>8</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>8</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
</ArrayOfDPopItem>
");
            Manager.Init(9, 9, 5, MgtCore.Level, tutorialItemList);

            goTutorial2.transform.localPosition = goShowPos;
            // The level 2 overlay forwards to Magic_Click and the level 3 one to Refresh_Click, so
            // each tutorial starts one tool; SetValue passes the current count of that tool.
            goTutorial2.SetAction((go) =>
                {
                    goTutorial2.transform.localPosition = goHidePos;

                    Magic_Click(go);
                });
            goTutorial2.SetValue(MgtCore.Magic);

            MgtCore.Tutorial.Step2 = true;
            MgtCore.Tutorial = MgtCore.Tutorial;
        }
        else if (MgtCore.Level == 3 && !MgtCore.Tutorial.Step3)
        {
            List<DPopItem> tutorialItemList = GSCore.String2Object<List<DPopItem>>(
@"
<ArrayOfDPopItem>
  <DPopItem>
    <X>0</X>
    <Y>0</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>0</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>0</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>0</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>1</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>1</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>1</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>1</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>1</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>1</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>1</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>2</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>2</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>2</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>2</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>2</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>2</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>2</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>2</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>3</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>3</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>3</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>3</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>3</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>4</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>4</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>4</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>4</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>5</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>5</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>5</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>5</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>5</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>5</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>5</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>5</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>6</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>6</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>6</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>6</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>7</Y>
    <Color>1</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>7</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>7</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>7</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>7</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>0</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>1</X>
    <Y>8</Y>
    <Color>3</Color>
  </DPopItem>
  <DPopItem>
    <X>2</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>3</X>
    <Y>8</Y>
    <Color>4</Color>
  </DPopItem>
  <DPopItem>
    <X>4</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>5</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>6</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
  <DPopItem>
    <X>7</X>
    <Y>8</Y>
    <Color>2</Color>
  </DPopItem>
  <DPopItem>
    <X>8</X>
    <Y>8</Y>
    <Color>0</Color>
  </DPopItem>
</ArrayOfDPopItem>
");
            Manager.Init(9, 9, 5, MgtCore.Level, tutorialItemList);

            goTutorial3.transform.localPosition = goShowPos;
            goTutorial3.SetAction((go) =>
                {
                    goTutorial3.transform.localPosition = goHidePos;

                    Refresh_Click(go);
                });
            goTutorial3.SetValue(MgtCore.Refresh);

            MgtCore.Tutorial.Step3 = true;
            MgtCore.Tutorial = MgtCore.Tutorial;
        }
        else
        {
            // Normal case: the manager builds the level from the level number alone.
            Manager.Init(9, 9, 5, MgtCore.Level);
        }

        goInfoContain.SetValue(Manager.Level, Manager.TargetScore, Manager.Score);
        number_hight_score.Number = MgtCore.BestScore;

        // Taken after Init, so the snapshot holds the values this level starts with; Revival_Click
        // depends on it.
        Pref = new MgtCorePref { Score = Manager.Score, Level = Manager.Level, SpecialProgress = Manager.SpecialProgress };

        // Restart_Click sets this flag so the banner is skipped once after a restart; it is
        // cleared here.
        if (!MgtCore.SkipLevelInfoOnce)
        {
            goLevelContain.SetValue(Manager.Level, Manager.TargetScore, DPopManager.GetBonusItem(Manager.Level));
            goLevelContain.transform.localPosition = goShowPos;
            // This is the first yield. Everything above it, Init included, ran synchronously
            // inside the Manager setter.
            yield return new WaitForSeconds(1);
            goLevelContain.transform.localPosition = goHidePos;
        }
        else
        {
            MgtCore.SkipLevelInfoOnce = false;
        }

        goPopItemContain.transform.localPosition = goShowPos;
        goInfoContain.transform.localPosition = goShowPos;
        goTipContain.transform.localPosition = goHidePos;

        // The pass badge lights only when Score is strictly greater than TargetScore; an equal
        // score does not count.
        ChangePass(Manager.Score > Manager.TargetScore);
        ChangeSkill(true);

        GoPopItemList = new List<GoPopItem>();

        // Each model item gets its own child under the board container. Clicks go through
        // Item_Click so that the magic recolor mode is respected.
        foreach (var item in Manager.ItemList)
        {
            GameObject go = NGUITools.AddChild(goPopItemContain, goPopItemPrefab);
            GoPopItem goPopItem = go.GetComponent<GoPopItem>();
            goPopItem.Item = item;
            goPopItem.ClickAction = (clicked) =>
            {
                Item_Click(clicked);
            };

            GoPopItemList.Add(goPopItem);
        }
        
        // The back button stays inactive until the board exists; Update also handles Escape only
        // while it is active.
        GSCore.SetActive(button_back, true);

        // Starts the five-second idle timer after which pieces that can be cleared pulse as a
        // hint.
        StartWaitFlashing();
    }

    protected override void Awake()
    {
        base.Awake();

        // Each scene load starts from level 1; OnManagerChange may replace it with the level of a
        // saved game.
        MgtCore.Level = 1;
    }

    protected override void Start()
    {
        base.Start();

        // Back and help open only during a running level. Taps are ignored before the manager
        // exists or after it reports the end.
        button_back.ClickAction = (go) =>
            {
                if (Manager == null) return;
                if (Manager.IsEnd) return;
                goBackContain.transform.localPosition = goShowPos;
            };
        button_help.ClickAction = (go) =>
            {
                if (Manager == null) return;
                if (Manager.IsEnd) return;
                goHelpContain.transform.localPosition = goShowPos;
            };
        // One toggle flips both sound effects and music. Only the sound flag is written to
        // MgtCore.Setting, reassigned so its setter runs, and Start restores only that flag.
        button_sound.ClickAction = (go) =>
            {
                MgtSound.Instance.Sound = !MgtSound.Instance.Sound;
                MgtMusic.Instance.Music = !MgtMusic.Instance.Music;

                if (MgtMusic.Instance.Music)
                {
                    MgtMusic.Play(0, 0.5f);

                }
                else
                {
                    MgtMusic.Stop();
                }

                MgtCore.Setting.Sound = MgtSound.Instance.Sound;
                MgtCore.Setting = MgtCore.Setting;

                button_sound.GetComponent<GoButtonToggle>().ButtonToggle = MgtSound.Instance.Sound;
            };

        goShopContain.ShowSaleAction = (go) =>
            {
                goSaleContain.transform.localPosition = goShowPos;
            };

        MgtSound.Instance.Sound = MgtCore.Setting.Sound;
        button_sound.GetComponent<GoButtonToggle>().ButtonToggle = MgtSound.Instance.Sound;

        // Both game-over panels offer revival or restart; the back panel offers close, home, exit
        // and restart.
        goLevelOverContain.SetAction(Revival_Click, Restart_Click);
        goLevelHightContain.SetAction(Revival_Click, Restart_Click);
        goBackContain.SetAction(Close_Click, Home_Click, Exit_Click, Restart_Click);
        goHelpContain.SetAction(Close_Click);
        goShopContain.SetAction(Close_Click, ChangeDaoJu);
        goDaoJuContain.SetAction(Diamond_Click, Magic_Click, Refresh_Click);
        goUseMagic.SetAction(Close_Click);
        goUseRefresh.SetAction(Close_Click, Item_Refresh);
        goUseRevival.SetAction(Revival_Popup_No_Click, Revival_Popup_Yes_Click);
        goSaleContain.SetAction(Close_Click, ChangeDaoJu);

        goInfoContain.transform.localPosition = goHidePos;
        goTipContain.transform.localPosition = goHidePos;
        goLevelContain.transform.localPosition = goHidePos;
        goBonusContain.transform.localPosition = goHidePos;

        goLevelUpContain.transform.localPosition = goHidePos;
        goLevelOverContain.transform.localPosition = goHidePos;
        goLevelHightContain.transform.localPosition = goHidePos;

        // Syncs the tool counters and hides the pass badge and skill bar until the first level is
        // shown.
        ChangeDaoJu();
        ChangePass(false);
        ChangeSkill(false);

        GSCore.SetActive(button_back, false);

        // Assigned last because the setter immediately starts OnManagerChange, which depends on
        // the callbacks and hidden positions set above.
        Manager = new DPopManager();
    }

    /// <summary>
    /// Closes the open panel for Close buttons and Escape. An open sale panel is closed on its own
    /// and the method returns. Diamond_Click shows both sale and shop, so the first close reveals
    /// the shop and the second closes it. Otherwise every open panel among back, help, shop, magic
    /// and refresh is hidden, and hasClosed reports whether anything was.
    /// </summary>
    private void Close_Click(GameObject go)
    {
        hasClosed = false;

        if (goSaleContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goSaleContain.transform.localPosition = goHidePos;
            return;
        }

        if (goBackContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goBackContain.transform.localPosition = goHidePos;
        }
        if (goHelpContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goHelpContain.transform.localPosition = goHidePos;
        }
        if (goShopContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goShopContain.transform.localPosition = goHidePos;
        }
        if (goUseMagic.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goUseMagic.transform.localPosition = goHidePos;
        }
        if (goUseRefresh.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goUseRefresh.transform.localPosition = goHidePos;
        }
    }
    /// <summary>
    /// Stores the current board, score, level and progress in MgtCore.Pref before quitting;
    /// OnManagerChange resumes from that value whenever it is non-null.
    /// </summary>
    private void Exit_Click(GameObject go)
    {
        MgtCore.Pref = new MgtCorePref
            {
                ItemList = Manager.ItemList,
                Score = Manager.Score,
                Level = Manager.Level,
                SpecialProgress = Manager.SpecialProgress,
            };

        Application.Quit();
    }
    private void Home_Click(GameObject go)
    {
        Application.LoadLevel("Start");
    }
    /// <summary>
    /// Clearing Pref stops a resume. The reloaded "Main" scene starts at level 1 through Awake, and
    /// the level banner is skipped once.
    /// </summary>
    private void Restart_Click(GameObject go)
    {
        MgtCore.Pref = null;
        MgtCore.SkipLevelInfoOnce = true;

        Application.LoadLevel("Main");
    }

    /// <summary>
    /// Revival costs 5 diamonds. With fewer, an Android SDK payment starts; its callback reads the
    /// pay data, and on a non-empty result adds 5 and calls this method again, which now takes the
    /// spend branch. With 3 diamonds: a purchase gives 8, revival spends 5 and leaves 3. An empty
    /// result does nothing.
    /// </summary>
    private void Revival_Click(GameObject go)
    {
        Umeng.Analytics.Event("use_revival_click");

        if (MgtCore.Diamond < 5)
        {
            Umeng.Analytics.Event("buy_revival_click_new");

            Action buySuccess = () =>
            {
                string result = MgtAndroidSDK.Instance.CallAndroidSdk<string>(MgtAndroidSDK.CALL_PAY_DATA);

                if (string.IsNullOrEmpty(result))
                {
                    return;
                }
                else
                {
                    Umeng.Analytics.Event("buy_revival_success_new");

                    MgtCore.Diamond += 5;

                    Revival_Click(null);
                }
            };

            MgtAndroidSDK.Instance.CallAndroidSdk(buySuccess, MgtAndroidSDK.CALL_SDK, MgtAndroidSDK.CALL_SDK_PAY, "0");
        }
        else
        {
            Umeng.Analytics.Event("use_revival_success");

            MgtCore.Diamond -= 5;
            ChangeDaoJu();

            // revival is set around the self-assignment so that the synchronous start of
            // OnManagerChange takes the revival branch; resetting it right after keeps later
            // assignments on the normal path.
            revival = true;
            Manager = Manager;
            revival = false;
        }
    }
    /// <summary>
    /// Result is set before the popup hides so the wait loop in OnItemComplete sees the decision
    /// and goes on to the game-over panels.
    /// </summary>
    private void Revival_Popup_No_Click(GameObject go)
    {
        if (goUseRevival.transform.localPosition == goShowPos)
        {
            goUseRevival.Result = false;
            goUseRevival.transform.localPosition = goHidePos;
        }
    }
    /// <summary>
    /// OnItemComplete shows this popup only when at least 5 diamonds are held, so Revival_Click
    /// normally spends directly. Result true then ends the wait loop without showing a game-over
    /// panel.
    /// </summary>
    private void Revival_Popup_Yes_Click(GameObject go)
    {
        Revival_Click(go);

        if (goUseRevival.transform.localPosition == goShowPos)
        {
            goUseRevival.Result = true;
            goUseRevival.transform.localPosition = goHidePos;
        }
    }

    /// <summary>
    /// Invokes the shop's sale callback, which shows the sale panel, and also opens the shop on tab
    /// 0 beneath it.
    /// </summary>
    private void Diamond_Click(GameObject go)
    {
        goShopContain.ShowSaleAction(go);
        goShopContain.Init(0);
        goShopContain.transform.localPosition = goShowPos;
    }
    /// <summary>
    /// With no magic left, a message appears and the shop opens on tab 1. Otherwise the color
    /// picker opens; while it is open, Item_Click recolors the tapped piece instead of clearing.
    /// </summary>
    private void Magic_Click(GameObject go)
    {
        if (Manager == null) return;
        if (Manager.IsEnd) return;

        if (MgtCore.Magic <= 0)
        {
            GoMsg.SetValue("口红数量不足");
            goShopContain.Init(1);
            goShopContain.transform.localPosition = goShowPos;

            return;
        }

        Umeng.Analytics.Event("use_magic_click");
        goUseMagic.Init();
        goUseMagic.transform.localPosition = goShowPos;
    }
    /// <summary>
    /// With no refreshes left, a message appears and the shop opens on tab 2. Otherwise the confirm
    /// panel opens, and its confirm action calls Item_Refresh.
    /// </summary>
    private void Refresh_Click(GameObject go)
    {
        if (Manager == null) return;
        if (Manager.IsEnd) return;

        if (MgtCore.Refresh <= 0)
        {
            GoMsg.SetValue("香吻数量不足");
            goShopContain.Init(2);
            goShopContain.transform.localPosition = goShowPos;

            return;
        }

        Umeng.Analytics.Event("use_refresh_click");
        goUseRefresh.transform.localPosition = goShowPos;
    }

    #region Item Action

    /// <summary>
    /// Magic mode is decided by the picker's position. A recolor happens only when the chosen color
    /// differs from the piece's; tapping a piece of the same color uses nothing and leaves the
    /// picker open. Otherwise the manager handles the tap, and the view updates only when something
    /// was cleared.
    /// </summary>
    private void Item_Click(GameObject go)
    {
        if (goUseMagic.transform.localPosition == goShowPos)
        {
            int color = goUseMagic.Selected;

            if (color != go.GetComponent<GoPopItem>().Item.Color)
            {
                Umeng.Analytics.Event("use_magic_success");
                MgtCore.Magic--;
                ChangeDaoJu();

                goUseMagic.transform.localPosition = goHidePos;

                // The model changes first, then OnItemRefresh animates just this one piece.
                Manager.RefreshEach(go.GetComponent<GoPopItem>().Item, color);

                List<GoPopItem> refreshItemList = new List<GoPopItem>();
                refreshItemList.Add(go.GetComponent<GoPopItem>());

                OnItemRefresh(refreshItemList);
            }

        }
        else
        {
            Manager.Action(go.GetComponent<GoPopItem>().Item);

            if (Manager.ClearedItemList.Count != 0)
            {
                OnItemClick(go);
            }
        }
    }
    /// <summary>
    /// Spends one refresh, reshuffles the model with RefreshAll and sorts the views by descending
    /// Y, so the index-delayed shrink animations start from the highest row.
    /// </summary>
    private void Item_Refresh(GameObject go)
    {
        Umeng.Analytics.Event("use_refresh_success");
        MgtCore.Refresh--;
        ChangeDaoJu();

        goUseRefresh.transform.localPosition = goHidePos;

        Manager.RefreshAll();

        SortGoPopItemList();

        OnItemRefresh(GoPopItemList);
    }
    /// <summary>
    /// Hints are stopped first because cleared pieces are destroyed below and their tweens must not
    /// outlive them.
    /// </summary>
    private void OnItemClick(GameObject go)
    {
        StopWaitFlashing();

        goInfoContain.SetValue(Manager.Level, Manager.TargetScore, Manager.Score);

        ChangePass(Manager.Score > Manager.TargetScore);
        ChangeSkill(Manager.SpecialProgress);

        // Sound tiers by cleared count: 2–4 gives sound 5 at 1.0, 5–7 gives 6 at 0.8, 8–10 gives 7
        // at 0.2, and 11 or more gives 8 at 0.3. For example, 6 cleared plays sound 6 at 0.8.
        if (Manager.ClearedItemList.Count >= 2 && Manager.ClearedItemList.Count <= 4)
        {
            playSoundItemIndex = 5;
            playSoundItemVolume = 1;
        }
        else if (Manager.ClearedItemList.Count >= 5 && Manager.ClearedItemList.Count <= 7)
        {
            playSoundItemIndex = 6;
            playSoundItemVolume = 0.8f;
        }
        else if (Manager.ClearedItemList.Count >= 8 && Manager.ClearedItemList.Count <= 10)
        {
            playSoundItemIndex = 7;
            playSoundItemVolume = 0.2f;
        }
        else if (Manager.ClearedItemList.Count >= 11)
        {
            playSoundItemIndex = 8;
            playSoundItemVolume = 0.3f;
        }
        PlaySoundItem();

        // The effect is placed at the tapped piece's world position, then its local z is zeroed so
        // it lies on the container's plane.
        GameObject effect = NGUITools.AddChild(goPopEffectContain, goPopEffectPrefab);
        effect.transform.position = go.transform.position;
        effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, effect.transform.localPosition.y, 0);

        // Each label shows an equal integer share of ClearScore, e.g. 26 over 5 pieces shows 5 on
        // each. The loop index staggers their flights.
        for (int i = 0; i < Manager.ClearedItemList.Count; i++)
        {
            var goPopItem = FindGoPopItem(Manager.ClearedItemList[i]);

            CreateHUD(goPopItem, Manager.ClearScore / Manager.ClearedItemList.Count, i);

            Destroy(goPopItem.gameObject);

            GoPopItemList.Remove(goPopItem);
        }

        // Each moved model item is matched to its view with FindGoPopItem, and the item is
        // assigned to that view again.
        foreach (var item in Manager.MoveItemList)
        {
            FindGoPopItem(item).Item = item;
        }

        // When the manager reports a special, Special() runs, the skill bar is tweened again to
        // the new progress and the returned special items are marked on their views.
        if (Manager.IsSpecial)
        {
            MgtSound.Play(3, 0.7f);
            Manager.Special();
            ChangeSkill(Manager.SpecialProgress);

            foreach (var item in Manager.SpecialItemList)
            {
                FindGoPopItem(item).SetSpecial(item);
            }
        }

        StartCoroutine(OnItemComplete());
    }
    private void OnItemRefresh(List<GoPopItem> itemList)
    {
        StopWaitFlashing();

        for (int i = 0; i < itemList.Count; i++)
        {
            RefreshItem(itemList[i], i);
        }

        StartCoroutine(OnItemComplete());
    }

    /// <summary>
    /// On the end of a level: wait one second, call End, show the bonus, destroy the remaining
    /// pieces one by one, then either grant the level-up reward and start the next level or offer
    /// revival before showing a game-over panel. Otherwise it waits one frame and restarts the hint
    /// timer.
    /// </summary>
    private IEnumerator OnItemComplete()
    {
        if (Manager.IsEnd)
        {
            // Counted before End() runs; the number of pieces left is shown with the bonus.
            int bonusCount = GoPopItemList.Count;

            yield return new WaitForSeconds(1);

            Manager.End();

            goBonusContain.SetValue(Manager.Bonus, bonusCount);
            goInfoContain.SetValue(Manager.Level, Manager.TargetScore, Manager.Score);

            goBonusContain.transform.localPosition = goShowPos;

            SortGoPopItemList();

            // The delay shrinks as pieces go: waits of 0.3, 0.3, 0.275, 0.225, 0.15, then 0.05
            // from the sixth piece on, because the subtraction grows with i and the floor clamps
            // it.
            float waitTime = 0.3f;

            for (int i = 0; i < GoPopItemList.Count; i++)
            {
                DestroyItem(GoPopItemList[i], i);

                if (waitTime < 0.05f) waitTime = 0.05f;

                yield return new WaitForSeconds(waitTime);

                waitTime -= i * 0.025f;
            }

            yield return new WaitForSeconds(2f);

            goBonusContain.transform.localPosition = goHidePos;

            GSCore.SetActive(button_back, false);

            ChangePass(false);
            ChangeSkill(false);

            if (Manager.IsLevelUp)
            {
                DBonusItem bonusItem = DPopManager.GetBonusItem(Manager.Level);
                // Random.Range with ints excludes the maximum, giving 0–99, so a Percent of 30
                // wins on 30 of 100 values; 0 never wins and 100 or more always does.
                bool hasBonus = UnityEngine.Random.Range(0, 100) < bonusItem.Percent;

                if (hasBonus)
                {
                    switch (bonusItem.Type)
                    {
                        case DBonusType.Diamond:
                            MgtCore.Diamond += bonusItem.Qty;
                            break;
                        case DBonusType.Magic:
                            MgtCore.Magic += bonusItem.Qty;
                            break;
                        case DBonusType.Refresh:
                            MgtCore.Refresh += bonusItem.Qty;
                            break;
                        default:
                            break;
                    }
                }

                goLevelUpContain.SetValue(bonusItem, hasBonus);
                goLevelUpContain.transform.localPosition = goShowPos;
                ChangeDaoJu();

                MgtSound.Play(1, 0.85f);

                yield return new WaitForSeconds(2f);
                // The level is raised after the two-second banner; assigning Manager to itself
                // re-initializes the same manager for the new level, and OnManagerChange hides the
                // level-up panel.
                MgtCore.Level++;
                Manager = Manager;
            }
            else
            {
                goUseRevival.Init();

                revivalPay = null;

                // With at least 5 diamonds the player is asked through the popup; the loop yields
                // once per frame until Result is set by the yes or no handler.
                if (MgtCore.Diamond >= 5)
                {
                    goUseRevival.transform.localPosition = goShowPos;
                    
                    while (!goUseRevival.Result.HasValue)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    // With fewer diamonds a payment starts at once, and the loop below waits until
                    // the callback sets revivalPay.
                    Umeng.Analytics.Event("buy_revival_click_new");

                    Action buySuccess = () =>
                        {
                            string result = MgtAndroidSDK.Instance.CallAndroidSdk<string>(MgtAndroidSDK.CALL_PAY_DATA);

                            if (string.IsNullOrEmpty(result))
                            {
                                revivalPay = false;
                            }
                            else
                            {
                                Umeng.Analytics.Event("buy_revival_success_new");

                                MgtCore.Diamond += 5;

                                Revival_Click(null);

                                revivalPay = true;
                            }
                        };

                    MgtAndroidSDK.Instance.CallAndroidSdk(buySuccess, MgtAndroidSDK.CALL_SDK, MgtAndroidSDK.CALL_SDK_PAY, "0");

                    while (!revivalPay.HasValue)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }

                // An accepted revival already restarted the level through Revival_Click, so
                // nothing remains to do here.
                if ((goUseRevival.Result.HasValue && goUseRevival.Result.Value) ||
                    (revivalPay.HasValue && revivalPay.Value))
                {
                    // use revival
                }
                else
                {
                    // A game over with a score strictly above the stored best records and shows
                    // the new best; otherwise the plain game-over panel appears.
                    if (Manager.Score > MgtCore.BestScore)
                    {
                        goLevelHightContain.SetValue(Manager.Score);
                        goLevelHightContain.transform.localPosition = goShowPos;

                        MgtSound.Play(1, 0.85f);
                        MgtCore.BestScore = Manager.Score;
                        number_hight_score.Number = MgtCore.BestScore;
                    }
                    else
                    {
                        MgtSound.Play(2, 0.7f);
                        goLevelOverContain.transform.localPosition = goShowPos;
                    }
                }
            }
        }
        else
        {
            // Waiting one frame before the timer restarts.
            yield return new WaitForEndOfFrame();

            StartWaitFlashing();
        }
    }

    /// <summary>
    /// Invoke looks the method up by name, so this string has to match WaitFlashing.
    /// </summary>
    private void StartWaitFlashing()
    {
        Invoke("WaitFlashing", 5);
    }
    /// <summary>
    /// Asks the manager which items can be cleared, and pulses their views.
    /// </summary>
    private void WaitFlashing()
    {
        foreach (var item in Manager.GetCanClear())
        {
            flashingItemList.Add(FindGoPopItem(item));
        }

        foreach (var item in flashingItemList)
        {
            StartFlashingItem(item);
        }
    }
    /// <summary>
    /// Stops every pulse, puts each sprite back to scale 1 and cancels a pending WaitFlashing, so
    /// it can be called whether or not the hint has fired yet.
    /// </summary>
    private void StopWaitFlashing()
    {
        foreach (var item in flashingItemList)
        {
            StopFlashingItem(item);
        }

        flashingItemList.Clear();

        CancelInvoke("WaitFlashing");
    }

    /// <summary>
    /// Shrinks the piece to zero with a delay of index × 0.005 s, so the piece at index 80 starts
    /// after 0.4 s; the "CompleteScale" message is sent when the tween ends.
    /// </summary>
    private void RefreshItem(GoPopItem goPopItem, int index)
    {
        float delayTime = index * 0.005f;

        LeanTween.scale(goPopItem.gameObject, Vector3.zero, 0.1f,
            new object[] { "delay", delayTime, "ease", LeanTweenType.easeInBack, "onComplete", "CompleteScale" });
    }
    /// <summary>
    /// Unity's Destroy takes effect after the current frame, so the piece's position can still be
    /// read below to place the effect.
    /// </summary>
    private void DestroyItem(GoPopItem goPopItem, int index)
    {
        Destroy(goPopItem.gameObject);

        GameObject effect = NGUITools.AddChild(goPopEffectContain, goPopEffectPrefab);
        effect.transform.position = goPopItem.transform.position;
        effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, effect.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Tweens the sprite, not the piece, to 0.78 over one second and back, looping until cancelled.
    /// </summary>
    private void StartFlashingItem(GoPopItem goPopItem)
    {
        LeanTween.scale(goPopItem.sprite.gameObject, new Vector3(FLASHING_ITEM_SCALE, FLASHING_ITEM_SCALE, FLASHING_ITEM_SCALE), 1f).setLoopPingPong();
    }
    private void StopFlashingItem(GoPopItem goPopItem)
    {
        LeanTween.cancel(goPopItem.sprite.gameObject);
        goPopItem.sprite.transform.localScale = Vector3.one;
    }

    #endregion

    private void PlaySoundItem()
    {
        MgtSound.Play(playSoundItemIndex, playSoundItemVolume);
    }

    /// <summary>
    /// Creates a label at the cleared piece, flies it along a four-point path to goPopHUDPos while
    /// shrinking it to zero, and shows the given score share.
    /// </summary>
    private void CreateHUD(GoPopItem goPopItem, int hud, int index)
    {
        // The delay grows 0.05 s per index and is capped at 1; index 25 gives 1.25, clamped to 1,
        // so both tweens last 2.5 s.
        float delayTime = Math.Min(index * 0.05f, 1);

        GameObject goPopHUD = NGUITools.AddChild(goPopHUDContain, goPopHUDPrefab);

        goPopHUD.transform.position = goPopItem.transform.position;
        goPopHUD.transform.localPosition = new Vector3(goPopHUD.transform.localPosition.x, goPopHUD.transform.localPosition.y, 0);

        // The two middle points get a random x from the integer range -200 to 199 and a y between
        // the start and goPopHUDPos.y.
        LeanTween.moveLocal(goPopHUD, new Vector3[] 
        { 
            goPopHUD.transform.localPosition, 
            new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(goPopHUD.transform.localPosition.y, goPopHUDPos.y), 0),
            new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(goPopHUD.transform.localPosition.y, goPopHUDPos.y), 0),
            goPopHUDPos
        }, 1.5f + delayTime, new object[] { "orientToPath", true });

        LeanTween.scale(goPopHUD, Vector3.zero, 1.5f + delayTime,
            new object[] { "ease", LeanTweenType.easeInBack, "onComplete", "CompleteMove" });

        goPopHUD.GetComponent<GoPopHUD>().LabelText = hud.ToString();
    }

    /// <summary>
    /// Showing acts only when alpha is exactly 0 and hiding only when it is exactly 1, so repeated
    /// calls and calls during the 0.25 s fade-in do nothing. Hiding resets scale to 2 so the next
    /// show animates down to 1.
    /// </summary>
    private void ChangePass(bool show)
    {
        if (show)
        {
            if (goPass.alpha != 0) return;

            GSCore.SetActive(goPass, true);
            LeanTween.value(gameObject, "UpdatePass", 0f, 1f, 0.25f);
            LeanTween.scale(goPass.gameObject, new Vector3(1, 1), 0.5f);

            MgtSound.Play(4, 0.7f);
        }
        else
        {
            if (goPass.alpha != 1) return;

            goPass.transform.localScale = new Vector3(2, 2);
            goPass.alpha = 0;
            GSCore.SetActive(goPass, false);
        }
    }
    /// <summary>
    /// Called by name from LeanTween.value with "UpdatePass".
    /// </summary>
    private void UpdatePass(float value)
    {
        goPass.alpha = value;
    }

    private void ChangeSkill(bool show)
    {
        GSCore.SetActive(goSkill, show);
    }
    /// <summary>
    /// Tweens the bar from its current value to the new one over 0.25 s through UpdateSkill.
    /// </summary>
    private void ChangeSkill(float value)
    {
        LeanTween.value(gameObject, "UpdateSkill", goSkill.value, value, 0.25f);
    }
    /// <summary>
    /// A value of 0.456 shows "45%" because the cast to int truncates.
    /// </summary>
    private void UpdateSkill(float value)
    {
        goSkillText.text = string.Format("{0}%", (int)(value * 100));
        goSkill.value = value;
    }

    /// <summary>
    /// Both the tool bar and the shop show the same counts; call this after any change to
    /// MgtCore.Diamond, Magic or Refresh.
    /// </summary>
    private void ChangeDaoJu()
    {
        goDaoJuContain.SetValue(MgtCore.Diamond, MgtCore.Magic, MgtCore.Refresh);
        goShopContain.SetValue(MgtCore.Diamond, MgtCore.Magic, MgtCore.Refresh);
    }

    /// <summary>
    /// Compares each view's Item with == and returns null when no view matches, as List.Find does.
    /// </summary>
    private GoPopItem FindGoPopItem(DPopItem item)
    {
        return GoPopItemList.Find((each) =>
        {
            return each.Item == item;
        });
    }

    /// <summary>
    /// Orders by descending Y; OrderByDescending keeps the existing order among pieces with equal
    /// Y.
    /// </summary>
    private void SortGoPopItemList()
    {
        GoPopItemList = GoPopItemList.OrderByDescending((c) => c.Item.Y).ToList();
    }

    /// <summary>
    /// Escape works only while the back button is active, i.e. during a level. It first tries to
    /// close a panel and falls back to pressing back when nothing was open.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyUp(KeyCode.Escape) && button_back.gameObject.activeInHierarchy)
        {
            Close_Click(null);
            if (hasClosed)
            {
                MgtSound.Play(DSoundType.Click);
            }
            else
            {
                button_back.Click();
            }

        }
    }
}
