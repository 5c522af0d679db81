/*
 * Runs an in-game tutorial guide. SpawnInstance replaces any existing guide with a fresh prefab
 * copy that survives scene loads. Start then wires event handlers, takes the character from the
 * pool, builds the speech bubble and starts the dialogue at starting_turn. Taps, finished hero
 * attacks and tile destruction advance the dialogue through Speak, and each spoken turn resizes
 * and repositions the bubble and scales the character in or out. Methods taking MBS.cmlData read
 * their parameters from it, for example to move a pointing arrow or a bouncing or sliding hand,
 * fade tiles or start a rewarded video. When the dialogue ends the bubble closes, the character
 * returns to its pool and the object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// Tutorial guide overlay; only one instance is kept alive, and the static Instance and
/// tutorial_active flag are cleared again in OnDestroy of the guide that is Instance.
/// </summary>
public class GKSShamusDialogue : UDEA, ISuperSonicAdHander {
    /// <summary>
    /// Set true by SpawnInstance and again before each Speak(-3) that is driven by a tap, a
    /// finished hero attack or the start of tile destruction.
    /// </summary>
    public static bool              tutorial_active = false;
    /// <summary>
    /// The static initialiser reads DB.GAMEDATA[0].MinTiles once; HandSlide raises this value to
    /// the length of a demonstrated path, and ResetChainLength restores it.
    /// </summary>
    public static int               required_chain_length = DB.GAMEDATA[0].MinTiles;
    public static GKSShamusDialogue Instance = null;

	/// <summary>
	/// Turn passed to StartDialogue in Start; SpawnInstance overwrites the inspector default before
	/// Start runs, because Start runs after Instantiate returns.
	/// </summary>
	public int starting_turn = 50;
  public string             shamus_start_sound = "SHAMUSSTART";
  public string             shamus_done_sound = "SHAMUSDONE";
  public Transform					arrow;
  public Transform					hand;
  public float              hand_bounce_height = 35.0f;
  public float              arrow_y_offset = 200;
  public GameObject         full_screen_advance_obj;
  public UnityEngine.GameObject Shamus_parent;
  public UnityEngine.GameObject top_blocker;
  /// <summary>
  /// When true, DestroyShamus raises OnRevertFromOverride with Active as the guide closes.
  /// </summary>
  private bool              revert_from_override = true;
  public  float             slide_speed;
  private bool              hand_sliding;
  private bool              hand_bouncing;
  public  float             shamus_appear_speed = 2.0f;
  [NonSerialized]
  public  GKSCharacterBase  shamus;
  [NonSerialized]
  public  GKSGenericBubble  bubble;
  private List<Vector3>     slide_path;
  /// <summary>
  /// Non-null while the arrow tracks a moving target. PointArrowAtMovingTarget loops only while
  /// this is set, so ClearPointerCoroutine ends the tracking simply by nulling it.
  /// </summary>
  private Transform         PointerToMovingTarget;
  [NonSerialized]
  public  UIEquipRustyBlade rusty;

  /// <summary>
  /// Vertical offset from SpawnInstance, applied to the bubble's force_offset in Start.
  /// </summary>
  private float starting_y_offset = 0.0f;

  /// <summary>
  /// Destroys the one guide FindObjectOfType returns, instantiates the ShamusGlobal prefab, and
  /// copies the turn, offset and revert flag before its Start runs. For example, SpawnInstance(12)
  /// makes the new guide open its dialogue at turn 12.
  /// </summary>
  public static GKSShamusDialogue SpawnInstance(int turn_id, float y_offset = 0.0f, bool revert = true) {
    GKSShamusDialogue s = GameObject.FindObjectOfType<GKSShamusDialogue>();
    if (null != s) {
      GameObject.Destroy(s.gameObject);
    }
    s = GameObject.Instantiate(Resources.Load<GKSShamusDialogue>("Prefabs/ShamusGlobal"));
    s.starting_turn = turn_id;
    s.starting_y_offset = y_offset;
    s.revert_from_override = revert;
    tutorial_active = true;
    GameObject.DontDestroyOnLoad(s.gameObject);
    return s;
  }

  void Start() {
    Debug.Log("GKSShamusDialogue " + gameObject.name);
    if (null != GKSAudioLoader.Instance)
    {
      GKSAudioLoader.Instance.Play(shamus_start_sound, 1);
    }
    else
    {
        Debug.LogWarning("No GKSAudioLoader found");
    }
    // Destroy is deferred to the end of the frame, so a guide spawned while another still exists
    // can meet it here; every other guide object is removed so this one alone becomes Instance.
    if (null != Instance && Instance != this) {
      GKSShamusDialogue[] shams = GameObject.FindObjectsOfType<GKSShamusDialogue>();
      if (null != shams && shams.Length > 0) {
        for (int i = 0; i < shams.Length; i++) {
          if (shams[i] != this) {
            GameObject.Destroy(shams[i].gameObject);
          }
        }
      }
    }
    Instance = this;

    // OnDestroy unsubscribes only these two GKSEvents handlers.
    GKSEvents.Instance.onChainReactionStart += OnChainReactionStart;
    GKSEvents.Instance.onHeroAttackCompleted += OnHeroAttackCompleted;
    OnDialogueEnded += DialogueCompleted;
	OnSpeakEnd += OnTurnSpoken;

    // The arrow and hand start hidden and appear only when dialogue commands call for them.
    HideOrShow(arrow, false);
    HideOrShow(hand, false);
    StartCoroutine(LoadShamus());

    // As first sibling the bubble draws beneath the guide's other children. onOpened makes the
    // text appear only after the opening animation has finished.
    bubble = UnityEngine.Object.Instantiate(Resources.Load<GKSGenericBubble>("Prefabs/UniversalBubble"));
    bubble.transform.SetParent(transform);
    bubble.transform.SetAsFirstSibling();
    bubble.who = eCharacter.Shamus;
    bubble.force_offset = new Vector3(0.0f, starting_y_offset);
    bubble.Init();
    bubble.onOpened += StartShowingText;
    // When CheckIphoneX is true and the scene is not the game scene, the bubble and guide shrink
    // and the top blocker moves up 160 units.
    if (UIUtilities.CheckIphoneX()) {
      if(SceneManager.GetActiveScene().name != "_3_GameScene")
      {
        bubble.transform.localScale *= 0.85f;
        this.transform.localScale *= 0.8f;
        this.top_blocker.transform.position += Vector3.up * 160.0f;
      }
    }
    // Clears leftover bubble text unless it is teletyping; the line itself is written by
    // StartShowingText once the bubble reports it has opened.
    StartDialogue(starting_turn);
    StopShowingText();
  }

  void OnDestroy() {
    if (null != GKSAudioLoader.Instance)
    {
      GKSAudioLoader.Instance.Play(shamus_done_sound, 1);
    }
    // A newer guide may already have taken over; its Instance and tutorial flag are left alone.
    if (Instance == this) {
      Instance = null;
      tutorial_active = false;
    }
    // Guards teardown order, where the event hub may already be gone when this object is
    // destroyed.
    if (null == GKSEvents.Instance) {
      return;
    }
    GKSEvents.Instance.onChainReactionStart -= OnChainReactionStart;
    GKSEvents.Instance.onHeroAttackCompleted -= OnHeroAttackCompleted;
  }

  /// <summary>
  /// The default false hides the blocker; pass true to show it.
  /// </summary>
  public void HideTopBlocker(bool show = false) {
    top_blocker.SetActive(show);
  }

  public static void ResetChainLength() {
    required_chain_length = DB.GAMEDATA[0].MinTiles;
  }

  /// <summary>
  /// A tap advances only while the bubble is Done or ShowText, and only if EnableEquip has not set
  /// rusty.
  /// </summary>
  public void OnAdvanceClicked() {
    if (!HasEnded) {
      if (bubble.bubblestate.CurrentState == eDialogueBubbleState.Done ||
        bubble.bubblestate.CurrentState == eDialogueBubbleState.ShowText) {
        if (null == rusty) {  // Rusty Blade UIs take their own input
          tutorial_active = true;
          Speak(-3);
        }
      }
    }
  }
  /// <summary>
  /// Defers the next turn until tile destruction starts; ShowNextTurn unsubscribes itself, so it
  /// fires once.
  /// </summary>
  private void SpeakNext() {
    GKSEvents.Instance.onTileDestructionStarts += ShowNextTurn;
  }
  private void ShowNextTurn() {
    tutorial_active = true;
    GKSEvents.Instance.onTileDestructionStarts -= ShowNextTurn;
    Speak(-3);
  }
  /// <summary>
  /// Queues a one-shot handler that switches the game to OVERWORLD when the dialogue ends.
  /// </summary>
  public void ContinueGameState() {
    OnDialogueEnded += _continueGameState;
  }
  private void _continueGameState(object source, UDEAEvent data) {
    OnDialogueEnded -= _continueGameState;
    GAME.SOLDEZATATEBASE.Instance.SetState(GAME.GameState.OVERWORLD);
  }
  private void OnChainReactionStart() {
    HideOrShow(hand, false);
  }
  private void OnHeroAttackCompleted() {
    if (!HasEnded)
    {
      tutorial_active = true;
      Speak(-3);
    }
  }
  /// <summary>
  /// The bubble is parented to this transform, so negating both scales moves it to the mirrored
  /// side while its text stays readable. AwaitClosingOfPrevious reads a negative x scale here as
  /// flipped.
  /// </summary>
  private void FlipShamus() {
    Vector3 scale = shamus.transform.localScale;
    scale.x *= -1.0f;
    shamus.transform.localScale = scale;

    scale = transform.localScale;
    scale.x *= -1.0f;
    transform.localScale = scale;

    scale = bubble.transform.localScale;
    scale.x *= -1.0f;
    bubble.transform.localScale = scale;
  }
  /// <summary>
  /// Sets an absolute z rotation of 180 or 0 degrees, so repeated calls do not accumulate.
  /// </summary>
  public void FlipArrow(bool flip = true) {
    Vector3 angle = arrow.localEulerAngles;
    angle.z = flip ? 180.0f : 0.0f;
    arrow.localEulerAngles = angle;
  }
  /// <summary>
  /// Shows the arrow again 0.25 seconds after PointArrowAtPowerup has positioned it.
  /// </summary>
  private IEnumerator _PointArrowAtPowerup(string type) {
    yield return new WaitForSeconds(0.25f);
    HideOrShow(arrow, true);
  }
  /// <summary>
  /// Builds the same data a dialogue command would pass (target powerups, refine set to the powerup
  /// name) and reuses PointArrow to find the matching scroll slot.
  /// </summary>
  public void PointArrowAtPowerup(string type) {
    HideOrShow(arrow, true);
    FlipArrow();

    MBS.cmlData d = new MBS.cmlData(0);
    d.Set("target", "powerups");
    d.Set("refine", type);
    PointArrow(d);
    StartCoroutine(_PointArrowAtPowerup(type));
  }
  /// <summary>
  /// Hooked to OnDialogueEnded in Start. It destroys the guide only after the bubble's closing
  /// animation raises onClosed.
  /// </summary>
  public void DialogueCompleted(object source, UDEAEvent data) {
    bubble.SetState(eDialogueBubbleState.ClosingDown);
    bubble.onClosed += DestroyShamus;
  }
  /// <summary>
  /// First raises the revert event with Inactive, then passes the first data field to
  /// OnOverrideTileFades.
  /// </summary>
  public void OverrideTileFades(MBS.cmlData data) {
    GKSEvents.OnRevertFromOverride(eTileActiveState.Inactive);
    GKSEvents.OnOverrideTileFades(data.data[0]);
  }
  /// <summary>
  /// Puts the game back into play before the guide object is torn down.
  /// </summary>
  private void DestroyShamus() {
    if (revert_from_override) {
      GKSEvents.OnRevertFromOverride(eTileActiveState.Active);
    }
    if (null != GAME.SOLDEZATATEBASE.Instance)
    {
      GAME.SOLDEZATATEBASE.Instance.GameIsUnderway = true;
    }
    StartCoroutine(_destroyShamus());
  }
   
  /// <summary>
  /// Waits for the pooled character's scale-out before destroying the object; with no character it
  /// waits a single frame.
  /// </summary>
  public IEnumerator _destroyShamus() {
    if (null == shamus) {
      yield return 0;
    }
    else {
      yield return StartCoroutine(GKSCharacterPool.ReturnAfterScale(shamus.transform));
    }
    if (gameObject != null) {
      GameObject.Destroy(gameObject);
    }
  }
  public void HideFullScreenClick() {
    HideOrShow(full_screen_advance_obj.transform, false);
  }
  public void EnableFullScreenClick() {
    HideOrShow(full_screen_advance_obj.transform, true);
  }
  /// <summary>
  /// Forwards to the powerup screen's ForceContinue and hides the full-screen tap catcher.
  /// </summary>
  public void ForceContinue() {
    HPowerup._instance.ForceContinue();
    full_screen_advance_obj.SetActive(false);
  }

  private void ClearPointerCoroutine() {
    if (null != PointerToMovingTarget) {
      PointerToMovingTarget = null;
    }
  }
  /// <summary>
  /// Runs when the bubble finishes opening. The character animates speech for 1.5 seconds only when
  /// the speaker is SHAMUS.
  /// </summary>
  private void StartShowingText() {
    if (HasEnded)
    {
      return;
    }
    bubble.ContinueShowingText(TextReplace(CurrentText));
    if (this.WhoIsSpeaking == "SHAMUS")
    {
      shamus.SpeakFor(1.5f);
    }
  }
  /// <summary>
  /// Takes the character from the pool under Shamus_parent, centres it and moves it to the
  /// PreGameGafCharacters sorting layer.
  /// </summary>
  private IEnumerator LoadShamus() {
    shamus = GKSCharacterPool.Requisition(ePooledCharacters.Shamus, this.Shamus_parent.transform, 0f);
    shamus.transform.localPosition = Vector3.zero;
    GKSExtensionFunctions.SetSortingLayer(shamus.gameObject, "PreGameGafCharacters", false);
    yield return null;
  }
  /// <summary>
  /// Any earlier bounce stops on its next frame, because _HandBounce increments bounce_id.
  /// </summary>
  public void HandBounce(Vector3 location, float speed = 5.0f) {
    HideOrShow(hand, true);
    StartCoroutine(_HandBounce(location, speed));
  }
  /// <summary>
  /// Expects data[0] as x|y and data[1] as a speed. An unparsable speed falls back to 5, and an
  /// unparsable coordinate becomes 0. For example, '280|-420' with '3' bounces at (280, -420) at
  /// speed 3, shifted to x 230 when CheckIphoneX is true outside the game scene.
  /// </summary>
  public void BounceHand(MBS.cmlData fields) {
    float speed = 5.0f;
    if (!float.TryParse(fields.data[1], out speed)) {
      speed = 5.0f;
    }
    string[] coords = fields.data[0].Split(new char[] { '|' });
    Vector3 location = Vector3.zero;
    float.TryParse(coords[0], out location.x);
    float.TryParse(coords[1], out location.y);
    if (UIUtilities.CheckIphoneX()) {
      if (SceneManager.GetActiveScene().name != "_3_GameScene") {
        if (fields.data[0] == "280|-420" || fields.data[0] == "215|300" || fields.data[0] == "230|285") {
          location.x -= 50.0f;
        }
      }
    }
    HandBounce(location, speed);
  }
  private int bounce_id;
  /// <summary>
  /// The hand follows a cosine wave around location.y plus half the bounce height. With height 35,
  /// y runs from location.y - 17.5 to location.y + 52.5, and at speed 5 one full cycle takes 2π/5 ≈
  /// 1.26 seconds. A newer bounce ends this loop by changing bounce_id.
  /// </summary>
  private IEnumerator _HandBounce(Vector3 location, float move_speed = 5.0f) {
    hand_bouncing = true;
    int this_bounce_id = ++bounce_id;
    float hand_bounce_offset = hand_bounce_height / 2.0f;
    float y_offset = 0.0f;
    float angle = 0.0f;
    hand.transform.position = location;
    while (hand.gameObject.activeSelf && hand_bouncing && this_bounce_id == bounce_id) {
      y_offset = hand_bounce_height * Mathf.Cos(angle);
      GKSExtensionFunctions.SetY(hand, (location.y + y_offset) + hand_bounce_offset);
      angle += move_speed * Time.deltaTime;
      yield return 1;
    }
    // Only the latest bounce clears the flag, so a stale loop that ends does not stop its
    // replacement.
    if (this_bounce_id == bounce_id) {
      hand_bouncing = false;
    }
  }
  public void HideBubble(MBS.cmlData fields) {
    if (null == bubble) {
      return;
    }
    bubble.SetState(eDialogueBubbleState.ClosingDown);
  }
  public void EnterUpgradeSection() {
    EndConversation();
    HEquipment.Instance.upgrade_button.OnSelected(true, true, true);
  }
  bool flickering = false;
  private IEnumerator _HandFlicker(float speed, List<Vector3> positions) {
    int index = 0;
    while (flickering) {
      hand.position = positions[index];
      if (index >= positions.Count - 1) {
        index = 0;
      }
      else {
        ++index;
      }
      yield return new WaitForSeconds(speed);
    }
  }

  /// <summary>
  /// Splits data[0] on '|' into tile ids, looks up each Tile_&lt;id&gt; in the grid and slides the
  /// hand along their world positions; ids with no matching tile are skipped. A path longer than
  /// the minimum becomes the required chain length (5 ids with a minimum of 3 require a chain of
  /// 5); otherwise the minimum is restored.
  /// </summary>
  public void HandSlide(MBS.cmlData data) {
    hand_bouncing = false;
    ClearPointerCoroutine();
    if (hand_sliding) {
      slide_path.Clear();
    }
    string XY_PositionPath = data.data[0];
    string speed = data.data[1];
    slide_path = new List<Vector3>();
    string[] locations = XY_PositionPath.Split(new char[] { '|' });

    if (locations.Length > DB.GAMEDATA[0].MinTiles) {
      required_chain_length = locations.Length;
    }
    else {
      ResetChainLength();
    }
    if (locations.Length > 0) {
      for (int i = 0; i < locations.Length; i++) {
        string tilename = "Tile_" + locations[i];
        for (int col = 0; col < GKSJewelsPanel.cols; col++) {
          for (int row = 0; row < GKSJewelsPanel.rows; row++) {
            if (GKSJewelsPanel.grid[col, row].name == tilename) {
              slide_path.Add(GKSJewelsPanel.grid[col, row].transform.position);
            }
          }
        }
      }

      if (hand_sliding) {
        // A coroutine started by name can be stopped by name, which ends the previous slide before
        // the new one starts.
        StopCoroutine("SlideHand");
      }

      if (slide_path.Count > 0) {
        slide_speed = 0.0f;
        if (!float.TryParse(speed, out slide_speed)) {
          slide_speed = 0.8f;
        }
        slide_speed = 2.0f;
        HideOrShow(hand, true);
        // Started by string so that the StopCoroutine call above can find it.
        StartCoroutine("SlideHand", slide_speed);
      }
    }
    full_screen_advance_obj.SetActive(false);
  }
  /// <summary>
  /// Loops until HideHand clears hand_sliding. Each lap snaps the hand to the first tile, then
  /// lerps each segment from the previous tile to the next. A segment ends once timepos passes
  /// 0.95, so at speed 2 it lasts about 0.475 seconds. With a single tile, the hand stays on it and
  /// re-snaps once per segment time.
  /// </summary>
  private IEnumerator SlideHand(float speed) {
    int index = -1;
    float timepos = 0.0f;
    hand_sliding = true;

    while (hand_sliding) {
      if (++index >= slide_path.Count) {
        index = 0;
      }
      if (index == 0) {
        hand.transform.position = slide_path[index++];
      }
      timepos = 0.0f;
      while (hand_sliding) {
        if (index > 0 && index < slide_path.Count) {
          hand.transform.position = Vector3.Lerp(slide_path[index - 1], slide_path[index], timepos);
        }
        yield return 0;
        timepos += (Time.deltaTime * speed);

        if (timepos > 1.0f) {
          timepos = 1.0f;
        }

        if (timepos > 0.95f) {
          break;
        }
      }
    }
    hand_sliding = false;
  }
  /// <summary>
  /// The arrow copies the alpha of the target's first Image (inactive ones included) and jumps to
  /// target plus offset whenever the target moves. Tracking stops after the target has stayed still
  /// for 10 seconds, or when PointerToMovingTarget is cleared.
  /// </summary>
  private IEnumerator PointArrowAtMovingTarget(Transform target, Vector3 offset) {
    Vector3 last_known_position = target.position;
    float idle_time = 0.0f;
    Image arrow_image = arrow.GetComponentInChildren<Image>();
    Image target_obj = target.GetComponentsInChildren<Image>(true)[0];
    Color color = arrow_image.color;
    arrow.position = target.position + offset;
    while (idle_time < 10.0f && PointerToMovingTarget != null) {
      color.a = target_obj.color.a;
      arrow_image.color = color;
      if (last_known_position == target.position) {
        idle_time += Time.deltaTime;
      }
      else {
        idle_time = 0.0f;
        last_known_position = target.position;
        arrow.position = target.position + offset;
      }
      yield return 0;
    }
  }
  /// <summary>
  /// Every show or hide also ends moving-target tracking, so any arrow or hand change detaches the
  /// arrow from its target.
  /// </summary>
  private void HideOrShow(Transform obj, bool visible) {
    ClearPointerCoroutine();
    obj.gameObject.SetActive(visible);
  }
  /// <summary>
  /// Clears the forced pause-button visibility, then calls Speak(-1).
  /// </summary>
  public void EndConversation() {
    PauseButton.force_visible = false;
    Speak(-1);
  }
  /// <summary>
  /// Reparents the existing Rusty Blade UI under the guide and keeps the hand drawn above it.
  /// Setting rusty also stops OnAdvanceClicked from advancing the dialogue.
  /// </summary>
  public void EnableEquip() {
    rusty = UIEquipRustyBlade.Instance;
    rusty.transform.SetParent(transform);
    hand.SetAsLastSibling();
  }
  /// <summary>
  /// Spawns the upgrade UI under the guide, keeps the hand above it and makes the full-screen
  /// advance button non-interactable.
  /// </summary>
  public void EnableUpgrade() {
    UIUpgradeRustyBlade u = UIUpgradeRustyBlade.SpawnInstance();
    u.transform.SetParent(transform);
    hand.SetAsLastSibling();
    full_screen_advance_obj.GetComponentInChildren<Button>().interactable = false;
  }
  public void EquipTraining() {
    full_screen_advance_obj.GetComponentInChildren<Button>().interactable = false;
    StartCoroutine(_EquipTraining());
  }
  /// <summary>
  /// After 1.5 seconds, moves NavArmoury under the guide, then places the hand after it so the hand
  /// stays drawn above.
  /// </summary>
  private IEnumerator _EquipTraining() {
    yield return new WaitForSeconds(1.5f);   
    GameObject nav_arm = GameObject.Find("NavArmoury");
    nav_arm.transform.SetParent(transform);
    nav_arm.transform.SetAsLastSibling();
    hand.SetAsLastSibling();   
  }
  /// <summary>
  /// Runs after each spoken turn: tells the bubble who is speaking, then scales the character in or
  /// out.
  /// </summary>
  private void OnTurnSpoken(object source, UDEAEvent data) {
    bubble.DetermineWho(WhoIsSpeaking);
    StartCoroutine(DetermineShamusBubble());
  }
  
  /// <summary>
  /// Acts only in the game scene. "out" true disables tiles, and nothing changes while the game is
  /// in RUN_TO_WAVE.
  /// </summary>
  public void FadeTiles(MBS.cmlData data) {
    if(SceneManager.GetActiveScene().name!= eGKSLevelNames._3_GameScene.ToString()) { return;  }

    bool FadeOut = data.Bool("out");
    if (GAME.SOLDEZATATEBASE.Instance.CurrentState != GAME.GameState.RUN_TO_WAVE) {
      GKSEvents.OnEnableTiles(!FadeOut);
    }
  }
  /// <summary>
  /// Reads the count and turn fields and forwards them to the game state's ScheduleShamus.
  /// </summary>
  private void ScheduleShamus(MBS.cmlData data) {
    int count = data.Int("count");
    int day = data.Int("turn");
    GAME.SOLDEZATATEBASE.Instance.ScheduleShamus(count, day);
  }
  public void ClearOverrideTileFades(MBS.cmlData data) {
    GKSEvents.OnClearOverrideTiles(data.data[0]);
  }

  public void HideContinueButton(MBS.cmlData data) {
    HPowerup._instance.continue_button_obj.SetActive(!data.Bool("hide"));
  }
  
  public void HideArrow() {
    PauseButton.force_visible = false;
    ClearPointerCoroutine();
    HideOrShow(arrow, false);
  }
  public void HideHand(MBS.cmlData data) {
    PauseButton.force_visible = false;
    hand_bouncing = false;
    ClearPointerCoroutine();
    hand_sliding = false;
    HideOrShow(hand, false);
    if(data.Bool("EnableClick")) {
      full_screen_advance_obj.SetActive(true);
    }
  }
  /// <summary>
  /// Compares target and refine in lower case to choose a screen position, places the arrow
  /// arrow_y_offset below it and turns on the full-screen tap catcher. Unmatched pairs or missing
  /// objects leave pos at zero, so the arrow lands at (0, -arrow_y_offset).
  /// </summary>
  public void PointArrow(MBS.cmlData data) {
    hand_bouncing = false;
    ClearPointerCoroutine();
    GKSEvents.OnRevertFromOverride(eTileActiveState.Inactive);

    string target = data.String("target").ToLower();
    string refine = data.String("refine").ToLower();
    HideOrShow(arrow, true);
    Vector3 pos = Vector3.zero;
    GameObject target_obj = null;
    if (target == "hero") {
      if (refine == "moves") {
        target_obj = GameObject.Find("MovesShield");
        if (null != target_obj) {
          pos = target_obj.transform.position + new Vector3(20, 20);
        }
      }
      else if (refine == "goals") {
        target_obj = GameObject.Find("Objectives");
        if (null != target_obj) {
          // The x offset is -10 when the level uses the turns system and 255 otherwise.
          pos = target_obj.transform.position + new Vector3(GAME.SOLDEZATATEBASE.Instance.use_level_turns_system?-10:255, 0);
        }
      }
    }
    else if (target == "enemy") {
      // Enemy bar targets return early and hand the arrow to PointArrowAtMovingTarget, whose
      // offset already includes the downward shift.
      if (refine == "moves") {
        target_obj = GameObject.Find("Enemy1Bar");
        if (null != target_obj) {
          pos = target_obj.transform.position - new Vector3(60, 0.0f);
          full_screen_advance_obj.SetActive(true);
          PointerToMovingTarget = target_obj.transform;
          StartCoroutine(PointArrowAtMovingTarget(target_obj.transform, new Vector3(-60, -arrow_y_offset)));
          return;
        }
      }
      else if (refine == "element") {
        target_obj = GameObject.Find("Enemy1Bar");
        if (null != target_obj) {
          pos = target_obj.transform.position + new Vector3(100, 0.0f);
          full_screen_advance_obj.SetActive(true);
          PointerToMovingTarget = target_obj.transform;
          StartCoroutine(PointArrowAtMovingTarget(target_obj.transform, new Vector3(100, -arrow_y_offset)));
          return;
        }
      }
      else if (refine == "weakness") {
        target_obj = GameObject.Find("Weaknesses");
        if (null != target_obj) {
          pos = target_obj.transform.position + new Vector3(10, 0.0f);
          // Forces the pause button visible; EndConversation, HideArrow and HideHand clear it
          // again.
          PauseButton.force_visible = true;
        }
      }
    }
    else if (target == "video") {
      if (refine == "tut") {
        target_obj = GameObject.Find("VideoDoubler");
        if (null != target_obj) {
          pos = target_obj.transform.position;
        }
        else {
          Debug.LogWarning("Not found");
        }
      }
    }
    else if (target == "powerup") {
      GameObject parent_obj = GameObject.Find("ItemArea");
      Transform first_obj = parent_obj.transform.GetChild(0);
      pos = first_obj.position + new Vector3(260, -20);
    }
    else if (target == "powerups") {
      // Fixed x for each scroll slot index. A powerup in slot 1 puts the arrow at x -80 and, after
      // the shared shift, at y -100 - arrow_y_offset, which is -300 by default.
      float[] x_pos = new float[4] { -250, -80, 80, -250 };
      DBTypes.POWERUPS powerup = DB.POWERUPS[refine.ToUpper().Trim()];
      for (int i = 0; i < GPPowerupManager.scrolls.Length; i++) {
        if (null != GPPowerupManager.scrolls[i] && GPPowerupManager.scrolls[i].powerup.ID == powerup.ID) {
          pos = new Vector3(x_pos[i], -100);
          break;
        }
      }
    }
    else if (target == "equipped") {
      switch (refine) {
        case "refund":
          pos = new Vector3(-230.0f, 400.0f);
          break;
      }
    }
    else if (target == "upgrade") {
      GameObject parent_obj = GameObject.Find("Ceiling_Button_Right");
      Transform first_obj = parent_obj.transform.GetChild(0);
      pos = first_obj.position;
    }
    // Shared downward shift so that the arrow sits below what it points at.
    pos -= new Vector3(0, arrow_y_offset);
    arrow.position = pos;
    full_screen_advance_obj.SetActive(true);
  }
  /// <summary>
  /// position is 'x_y' and defaults to '0_0'; for example, '120_-40' shows the click-to-continue
  /// prompt at (120, -40) after the given delay.
  /// </summary>
  public void ShowTTC(MBS.cmlData data) {
    string position = "0_0";
    if (data.defined.ContainsKey("position"))
      position = data.String("position");

    string[] pp = position.Split(new char[] { '_' });
    float PX = float.Parse(pp[0]);
    float PY = float.Parse(pp[1]);
    bool show = data.Bool("show");
    Vector3 location = new Vector3(PX, PY);
    float delay = data.Float("delay");
    UIClickToContinue ttc = UIClickToContinue.SpawnInstance;
    ttc.ShowText(location, show, delay);
  }
  #region UI STUFF

  /// <summary>
  /// Reopens the bubble for the current line once any open bubble has closed.
  /// </summary>
  public void Bubble() {
    StartCoroutine(AwaitClosingOfPrevious(CurrentLine));
  }
  private void ForceMagicEquip() {
    GameObject powerup_notification = ForcePowerupEq.SpawnInstance();
    if (UIUtilities.CheckIphoneX()) {
      if(SceneManager.GetActiveScene().name!= "_3_GameScene")
      {
        powerup_notification.transform.position += Vector3.up * 50.0f;
      }
    }
  }
  private void Award(MBS.cmlData data) {
    PopupMysteryGiftReceive r = PopupMysteryGiftReceive.SpawnInstance(data, false, false);
    r.transform.SetParent(GameObject.Find("PreGamePopups").transform);
  }
  /// <summary>
  /// The line's bubble size is applied only for English. The character scales to 1 when the bubble
  /// belongs to Shamus and the text is not blank; otherwise it scales to 0.
  /// </summary>
  private IEnumerator DetermineShamusBubble() {
    if (DTranslation.language == eLanguages.en) {
      bubble.bubble_size_override = new Vector2(CurrentLine.BubbleSize[0], CurrentLine.BubbleSize[1]);
    }
    bool up = bubble.who == eCharacter.Shamus && CurrentText.Trim() != string.Empty;
    yield return StartCoroutine(shamus.Scale(up ? 1.0f : 0.0f, shamus_appear_speed, up));
  }
  /// <summary>
  /// Closes a bubble that is showing or opening and waits out any opening state. It then autosizes
  /// to the new text and positions the bubble, using the line's offsets for English and zero for
  /// other languages. Finally it opens the bubble and waits while its state is Null.
  /// </summary>
  protected IEnumerator AwaitClosingOfPrevious(DBTypes.DIALOGUE fields) {
    StopShowingText();
    if (null != bubble) {
      if (null != bubble.bubblestate &&
        (bubble.bubblestate.CurrentState == eDialogueBubbleState.ShowText ||
        bubble.bubblestate.CurrentState == eDialogueBubbleState.OpeningUp)) {
        bubble.SetState(eDialogueBubbleState.ClosingDown);
      }
      if (null != bubble.bubblestate) {
        while (bubble.bubblestate.CompareState(eDialogueBubbleState.OpeningUp)) {
          yield return 0;
        }
      }
      if (DTranslation.language == eLanguages.en) {
        bubble.bubble_target_size = new Vector2(CurrentLine.BubbleSize[0], CurrentLine.BubbleSize[1]);
      }
      yield return StartCoroutine(bubble.AutoSize(TextReplace(CurrentText)));

      if (DTranslation.language == eLanguages.en) {
        // The flipped flag follows the negative x scale that FlipShamus sets on the guide.
        bubble.SetBubblePosition(fields.ArrowAnchor, (fields.BubblePosition[0]), (fields.BubblePosition[1]), transform.localScale.x < 0);
      }
      else {
        bubble.SetBubblePosition(fields.ArrowAnchor, 0, 0, transform.localScale.x < 0);
      }

      bubble.DetermineBubblePosition(CurrentLine, transform.localScale.x < 0);
      bubble.UpdateWidth();
      bubble.arrow_offset = CurrentLine.ArrowOffset;
      bubble.SetState(eDialogueBubbleState.OpeningUp);
      while (bubble.bubblestate.CompareState(eDialogueBubbleState.Null)) {
        yield return new WaitForEndOfFrame();
      }
    }
  }
  protected void StopShowingText() {
    if (!bubble.teletyping) {
      bubble.bubble_text.text = string.Empty;
    }
  }
  private void SetIdleGameState() {
    GAME.SOLDEZATATEBASE.Instance.SetState(GAME.GameState.SpAWN_NEXT_WAVE);
  }
  #endregion UI STUFF
  private MBS.cmlData videoReward;
  /// <summary>
  /// Keeps the command for the ad callbacks. With ads removed, it skips the video and calls Speak
  /// with the error field, or -1 when that field is 0.
  /// </summary>
  public void WatchVideo(MBS.cmlData data) {
    videoReward = data;
    if (!AdUtils.getIsRemoveAd()) {
      OnAdResponseSetup();
      GKSSuperSonic.ShowRewardsVideo("DefaultRewardedVideo");
    }
    else {
      Speak(data.Int("error") == 0 ? -1 : data.Int("error"));        
    }
  }
  #region SUPERSONIC REWARD VIDEOS
  /// <summary>
  /// Both handlers are removed by OnAdCleanup after either callback, so each video is handled once.
  /// </summary>
  public void OnAdResponseSetup() {
    GKSEvents.Instance.onAdDisplayed += OnAdDisplayed;
    GKSEvents.Instance.onAdDidntPlay += OnAdDidntPlay;
  }
  /// <summary>
  /// Turns the stored reward into a gift popup. stat passes through, while coin, coins or gold
  /// become coins with the stored qty; for example, gold with qty 50 shows 50 coins. Any other
  /// reward shows nothing.
  /// </summary>
  public void OnAdDisplayed() {
      Debug.LogWarning("Returned from video, do rewards!");
    MBS.cmlData cml = new MBS.cmlData(0);
    switch (videoReward.String("reward").ToLower()) {
      case "stat":
        cml.Set("reward", "stat");
        PopupMysteryGiftReceive r = PopupMysteryGiftReceive.SpawnInstance(cml, false, false);
        r.transform.SetParent(GameObject.Find("PreGamePopups").transform);
        break;
      case "coin":
      case "coins":
      case "gold":
        cml.Set("reward", "coins");
        cml.Seti("qty", videoReward.Int("qty"));
        PopupMysteryGiftReceive v = PopupMysteryGiftReceive.SpawnInstance(cml, false, false);
        v.transform.SetParent(GameObject.Find("PreGamePopups").transform);
        break;
    }
    OnAdCleanup();
  }
  /// <summary>
  /// Unhooks both handlers, then speaks the dialogue turn stored in the command's error field.
  /// </summary>
  public void OnAdDidntPlay() {
    OnAdCleanup();
      Debug.LogError("Ad is set to available but didn't play. Most likely the user turned off his internet");
    int error = videoReward.Int("error");
    Speak(error);
  }
  public void OnAdCleanup() {
    GKSEvents.Instance.onAdDisplayed -= OnAdDisplayed;
    GKSEvents.Instance.onAdDidntPlay -= OnAdDidntPlay;
  }
  #endregion

}
