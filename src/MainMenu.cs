/*
 * Builds and runs the main menu scene. Update calls LoadByPercent once per frame while the LOADING
 * input layer exists, so setup is spread over several frames in a fixed order: global state and
 * profile data first, then the root UI object, then the sprites, buttons and texts described by
 * the menu XML, then the overlay, profile prompts and warnings. After loading, Update forwards
 * mouse input to the buttons, scrolls the cloud pair and keeps the player-name label current.
 * Buttons and Countdowntimer objects call back into this class by method name, which is how
 * navigation and the self-repeating ambient animations run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

class MainMenu : MonoBehaviour, InputHandler
{
  private GameObject _backgroundGroup;

  private AnimatedSprite _bats;
  private AnimatedSprite _rightHand;
  private AnimatedSprite _leftHand;
  /// <summary>
  /// Ambient filmstrips other than the bats and hands; each loops through ReplayAnimation and is
  /// destroyed in OnDisable.
  /// </summary>
  private List<AnimatedSprite> _animations = new List<AnimatedSprite>();

  /// <summary>
  /// Buttons built from three consecutive XML sprites; mouse input is offered to them in this list
  /// order.
  /// </summary>
  private List<Button> _buttonInUI = new List<Button>();
  /// <summary>
  /// Either empty or exactly two cloud sprites one screen width apart, scrolled together by Update.
  /// </summary>
  private List<Sprite> _clouds = new List<Sprite>();
  /// <summary>
  /// Cloud scroll speed in position units per second; Update multiplies it by Time.deltaTime.
  /// </summary>
  private float _cloudspeed = 20.0f;

  private Text _name;
  /// <summary>
  /// Every created text, darkened while the black overlay is shown and restored when Update hides
  /// it.
  /// </summary>
  private List<Text> _UITexts = new List<Text>();

  /// <summary>
  /// Set once a level-select transition starts, so later clicks and moves are ignored.
  /// </summary>
  private bool _disableInput = false;

  private BlackOverlay _black;

  /// <summary>
  /// Running z depth: each created element takes the current value and then raises it by 0.001, so
  /// later XML nodes stack above earlier ones.
  /// </summary>
  private float _layerNumber;

  private bool _needLoad = true;
  private InputManager _inputmanager;
  /// <summary>
  /// Load step counter, starting at 0 and advanced by Update after each LoadByPercent call; at -1
  /// it stays put and LoadByPercent does nothing.
  /// </summary>
  private int _loadIdx;

  void Awake()
  {
    Debug.Log(" Main Menu AWAKE()");
    Singleton.GetInstance()._Interior = true;
    // Cached here because Update checks it every frame for the LOADING layer.
    _inputmanager = Singleton.GetInstance()._inputManager;

    gameObject.AddComponent<BlankLoadLayer>();
  }

  /// <summary>
  /// Runs the setup work for the current _loadIdx, one step per frame. Steps 0, 1 and 3 do nothing,
  /// and values above 9 match no branch, so the counter may keep rising harmlessly. The order
  /// matters: step 5 creates _backgroundGroup before step 6 parents sprites to it, and step 7
  /// creates _black before step 8 may reach ShowBlack.
  /// </summary>
  void LoadByPercent()
  {
    if (_loadIdx == -1)
    {
      return;
    }
    if (_loadIdx == 2)
    {
      Singleton.GetInstance()._Interior = false;
      Singleton.GetInstance()._sceneType = sceneType.MAINMENU;
      Singleton.GetInstance().CheckCutSceneSave();
      Singleton.GetInstance()._soundManagerGameobject.StopAllBGM();
    }
    if (_loadIdx == 4)
    {
      // Registers this menu as the MAINGAME input handler while still letting the layers below it
      // process input.
      Singleton.GetInstance()._inputManager.PushLayer(eInputLayers.MAINGAME, this, LayerControl.PROCESS_BELOW_LAYERS);
      ProfileManager.GetInstance().GetActiveProfile().LoadLevelStates();
      ProfileManager.GetInstance().GetActiveProfile().LoadScoreData();
      ProfileManager.GetInstance().GetActiveProfile().LoadServedData();
      ProfileManager.GetInstance().GetActiveProfile().LoadEscapedData();
    }

    if (_loadIdx == 5)
    {
      // Skipped when _ShowOptions is set; step 8 then opens the options window and clears that
      // flag.
      if (!Singleton.GetInstance()._ShowOptions)
      {
        Singleton.GetInstance()._optionsData.LoadData();
      }
      _backgroundGroup = new GameObject();
      _backgroundGroup.name = "UI";
    }
    if (_loadIdx == 6)
    {
      List<Sprite> spriteStateList = null;
      GameObject buttonGroup = null;
      Button newButton = null;
      string buttonName = null;
      // Each Rectangle under Canvas becomes one UI element, tried in order: filmstrip animation,
      // then text, then plain sprite.
      List<XmlNode> nodes = XMLParser.ParseXMLByElementName("Images/mainmenu/mainmenu", "Canvas", "Rectangle");
      foreach (XmlNode node in nodes)
      {
        XMLNodeDetails det = XMLParser.GetNodeDetails(node);

        {
          if (CreateAnimatedSprite(det))
          {
            continue;
          }

          if (CreateText(det, _layerNumber))
          {
            continue;
          }
          Sprite sprite = new Sprite();
          sprite.InitSprite(det._name, "Images/mainmenu/" + det._filename, null);
          sprite.SetPosition(det._x, det._y, det._width, det._height);
          sprite.SetZPosition(_layerNumber);
          _layerNumber += 0.001f;

          // A sprite whose name contains "button" opens a group when none is open; it and the next
          // two plain sprites, whatever their names, become that button's three state sprites.
          if (det._name.Contains("button") && spriteStateList == null)
          {
            spriteStateList = new List<Sprite>();
            buttonName = det._name;
            buttonGroup = new GameObject();
            buttonGroup.name = "button " + det._name;
          }
          else if (_clouds.Count == 0 && det._name.Contains("clouds"))
          {
            // The first cloud sprite gets a copy one screen width to its right and one z step
            // below it, so the two tile while Update wraps each one around. A sprite that opens a
            // button group is never taken as a cloud.
            Sprite secondCloud = new Sprite();
            secondCloud.InitSprite(det._name, "Images/mainmenu/" + det._filename, null);
            secondCloud.SetPosition(det._x + GameConstants.SCREEN_WIDTH, det._y, det._width, det._height);
            secondCloud.SetZPosition(_layerNumber - 0.001f);
            secondCloud.SetParentTransform(_backgroundGroup);
            _clouds.Add(sprite);
            _clouds.Add(secondCloud);
          }

          // Sprites go into the open group until it holds three; every other sprite, clouds
          // included, is parented under the background.
          if (spriteStateList != null && spriteStateList.Count < 3)
          {
            sprite.AddBoundingBoxBasedTexture();
            spriteStateList.Add(sprite);
            sprite.GetGameObject().transform.parent = buttonGroup.transform;

            if (spriteStateList != null && spriteStateList.Count == 3)
            {
              newButton = new Button(spriteStateList, 50);
              // Buttons whose name contains "achievement" or "credits" get no scale effect; the
              // rest scale between (1, 1) and (1.05, 1.1).
              if (!buttonName.Contains("achievement") && !buttonName.Contains("credits"))
              {
                newButton.AddInterPolatedScale(buttonGroup, new Vector2(1, 1), new Vector2(1.05f, 1.1f));

              }
              newButton.SetState(eButtonState.NORMAL);
              SetCallBackForButton(newButton, buttonName);
              _buttonInUI.Add(newButton);
              // Clearing the list closes the group, so the next "button" sprite starts a new one.
              spriteStateList = null;
            }
          }
          else
          {
            sprite.GetGameObject().transform.parent = _backgroundGroup.transform;
            // The most recently finished button group is moved under the background when the next
            // non-button sprite arrives.
            if (buttonGroup != null)
            {
              buttonGroup.transform.parent = _backgroundGroup.transform;
            }
          }
        }
      }
    }

    if (_loadIdx == 7)
    {
      _black = new BlackOverlay();
      _black.Initialize();
      // Placed 2.5 above the current depth so it covers everything created so far.
      _black.SetZPosition(_layerNumber + 2.5f);
      _layerNumber += 0.001f;
    }

    if (_loadIdx == 8)
    {
      // True when there are no players, or exactly one and it is ConsVariable.DefaultProfile;
      // either case forces the create-profile prompt.
      bool onlyDefault = false;

      if (ProfileManager.GetInstance().GetAllPlayers().Count <= 1)
      {
        if (ProfileManager.GetInstance().GetAllPlayers().Count == 0)
        {
          onlyDefault = true;
        }
        else
        {
          onlyDefault = ProfileManager.GetInstance().GetActiveProfile()._playername == ConsVariable.DefaultProfile;
        }
      }

      // Profile creation takes priority over a pending options request, which is then left set.
      if (ProfileManager.GetInstance()._tempProfileAdded || onlyDefault)
      {
        ShowCreateProfile();
      }
      else if (Singleton.GetInstance()._ShowOptions)
      {
        EnterOptions();
        Singleton.GetInstance()._ShowOptions = false;
      }
      Singleton.GetInstance()._cursorManager.SetCursor(CursorType.NORMAL);

    }
    if (_loadIdx == 9)
    {
      // At most one prompt is shown, checked in priority order: a screen below 800 wide or 600
      // high (1024x576 fails on height), then a corrupted main file, then corrupted player files.
      // Both corruption branches clear the flag and the list, so their prompt appears only once.
      if (Screen.width < 800 || Screen.height < 600)
      {
        Debug.LogWarning(Screen.height + " " + Screen.width);

        if (Singleton.GetInstance()._promptWindow == null)
        {
          PromptWindow prompt = new PromptWindow();
          prompt.Initialize();
          Singleton.GetInstance()._promptWindow = prompt;
        }
        Singleton.GetInstance()._promptWindow.SetString(string.Empty, "screen_notSupported", "OK", true);
        Singleton.GetInstance()._promptWindow._repeatName = true;
        // Only the screen-size prompt exits the game when confirmed.
        Singleton.GetInstance()._promptWindow.SetConfirmationAction("ExitGame");
      }
      else if (Singleton.GetInstance()._mainFileCorrupted)
      {
        if (Singleton.GetInstance()._promptWindow == null)
        {
          PromptWindow prompt = new PromptWindow();
          prompt.Initialize();
          Singleton.GetInstance()._promptWindow = prompt;
        }
        Singleton.GetInstance()._promptWindow.SetString(string.Empty, "AppDataCorrupted", "OK", true);
        Singleton.GetInstance()._promptWindow._repeatName = true;
        Singleton.GetInstance()._mainFileCorrupted = false;
        Singleton.GetInstance()._corruptedFiles.Clear();
      }
      else if (Singleton.GetInstance()._corruptedFiles.Count > 0)
      {
        if (Singleton.GetInstance()._promptWindow == null)
        {
          PromptWindow prompt = new PromptWindow();
          prompt.Initialize();
          Singleton.GetInstance()._promptWindow = prompt;
        }
        Singleton.GetInstance()._promptWindow.SetString(string.Empty, "PlayerDataCorrupted", "OK", true);
        Singleton.GetInstance()._promptWindow._repeatName = true;
        Singleton.GetInstance()._mainFileCorrupted = false;
        Singleton.GetInstance()._corruptedFiles.Clear();
      }

      // Music starts as the last load step whether or not a prompt was shown.
      Singleton.GetInstance()._soundManagerGameobject.PlayBGM("audio/music/mainmenu", true);
    }
  }

  /// <summary>
  /// Builds a text for nodes whose name contains "text" and at least one underscore; the piece
  /// after the first underscore is the string-table key, so "menu_play_text" uses "play". A name
  /// also containing "name" becomes the player-name label, which Update fills in. Returning false
  /// sends the node on to the plain-sprite path.
  /// </summary>
  private bool CreateText(XMLNodeDetails det, float _layerNumber)
  {
    if (!det._name.Contains("text"))
    {
      return false;
    }

    string[] split = det._name.Split(new[] { '_' });
    if (split.Length < 2)
    {
      return false;
    }
    Text text = new Text();
    string output = "player name here";

    text.NormalText(output, _backgroundGroup, "FontChizz38", TextWrapMode.RESIZE, det._width);

    // Converts the node's top-left corner with y down into its centre with y up; a node at y 100
    // with height 40 lands at SCREEN_HEIGHT minus 120.
    text.SetPosition(det._x + det._width / 2, ConsVariable.SCREEN_HEIGHT - (det._y + det._height / 2), _layerNumber + .01f);
    text._width = det._width;
    text._height = det._height;
    text.SetColor(ConsVariable.stonegreen);

    _layerNumber += 0.001f;


    if (det._name.Contains("name"))
    {
      _name = text;
    }
    else
    {
      text.SetText(Singleton.GetInstance()._stringManager.GetStringFromTable(split[1]));
    }

    _UITexts.Add(text);
    return true;
  }

  /// <summary>
  /// Handles "filmstrip" nodes and returns false for anything else so the caller tries text next.
  /// Bats and hands are driven by their own movers; any other filmstrip plays once and repeats
  /// through ReplayAnimation.
  /// </summary>
  private bool CreateAnimatedSprite(XMLNodeDetails det)
  {
    if (!det._name.Contains("filmstrip"))
    {
      return false;
    }

    AnimatedSprite anim = new AnimatedSprite(det._name, "Images/mainmenu/" + det._filename, _backgroundGroup);
    anim.SetParent(_backgroundGroup);
    anim.SetZPosition(_layerNumber);
    // Positioned by the node's centre.
    anim.SetPosition(det._x + det._width / 2, det._y + det._height / 2, true);

    _layerNumber += 0.001f;
    if (det._name.Contains("bats"))
    {
      _bats = anim;
      PlayBatAnimation();
    }
    else
    {
      if (det._name.Contains("hand_walk"))
      {
        if (det._name.Contains("right"))
        {
          _rightHand = anim;
        }
        else
        {
          _leftHand = anim;
        }

        // Each hand is parked at (-150, 700) until PlayHandAnimation moves it; the walk cycle
        // starts only after both hands exist.
        anim.SetPosition(-150, 700, true);
        if (_leftHand != null && _rightHand != null)
        {
          PlayHandAnimation();
        }
      }
      else
      {
        ReplayAnimation(anim);
        _animations.Add(anim);
      }
    }

    return true;
  }

  /// <summary>
  /// Plays the animation once, then schedules itself again through a new Countdowntimer that calls
  /// "ReplayAnimation" by name with the same sprite. The delay is random between 4 and 8 seconds,
  /// or between 10 and 14 for sprites whose name contains "climb". Each call creates another timer
  /// GameObject.
  /// </summary>
  public void ReplayAnimation(AnimatedSprite anim)
  {
    anim.Play(false, .033f, "main", 0, false);


    GameObject anim_timer = new GameObject();
    anim_timer.name = "animation_timer";

    Countdowntimer countdown = anim_timer.GetComponent<Countdowntimer>();
    if (countdown == null)
    {
      countdown = anim_timer.AddComponent<Countdowntimer>();
    }

    object[] param = { anim };

    float timer = 4;
    if (anim._animatedSprite3D._name.Contains("climb"))
    {
      timer += 6;
    }

    countdown.Initialize(Random.Range(timer, timer + 4), "ReplayAnimation", anim_timer, this, param);
    countdown.StartTimer();
  }

  /// <summary>
  /// Flies the bats from a random x between 550 and 700 at SCREEN_HEIGHT minus 255 up to
  /// SCREEN_HEIGHT plus 50, drifting sideways by 150 to 300 in a random direction over a duration
  /// of 3.5, then reschedules itself after 7 to 10 seconds. With x 600, an offset of 200 and an
  /// even roll, they end at x 400.
  /// </summary>
  public void PlayBatAnimation()
  {
    if (_bats == null)
    {
      return;
    }
    _bats.Play(true, 0.033f, "main", 0, false);

    PointInterpolate interpolate = _bats.GetAnimationGroup().GetComponent<PointInterpolate>();

    if (interpolate == null)
    {
      interpolate = _bats.GetAnimationGroup().AddComponent<PointInterpolate>();
    }

    float x = Random.Range(550f, 700f);
    float secondX = Random.Range(150f, 300f);

    // Integer Random.Range excludes its upper bound, so the roll is 0 to 98: 50 even outcomes
    // against 49 odd.
    int coinflip = Random.Range(0, 99);
    if (coinflip % 2 == 0)
    {
      secondX *= -1;
    }

    interpolate.Initialize(new Vector2(x, ConsVariable.SCREEN_HEIGHT - 255), new Vector2(x + secondX, ConsVariable.SCREEN_HEIGHT + 50), 3.5f, _bats);


    GameObject anim_timer = new GameObject();
    anim_timer.name = "animation_bats_timer";
    anim_timer.transform.parent = _bats.GetAnimationGroup().transform;

    Countdowntimer countdown = anim_timer.GetComponent<Countdowntimer>();
    if (countdown == null)
    {
      countdown = anim_timer.AddComponent<Countdowntimer>();
    }

    countdown.Initialize(Random.Range(7f, 10f), "PlayBatAnimation", anim_timer, this, null);
    countdown.StartTimer();

  }

  /// <summary>
  /// Walks one hand across at y 20, then reschedules itself after 10 to 15 seconds. An even roll
  /// picks the right hand walking from -100 to 1100; an odd roll picks the left hand walking from
  /// 1100 to -100.
  /// </summary>
  public void PlayHandAnimation()
  {
    bool moveLeft = false;
    int coinflip = Random.Range(0, 99);
    if (coinflip % 2 == 0)
    {
      moveLeft = true;
    }

    AnimatedSprite hand = _leftHand;

    float startPos = 1100f;
    float endPos = -100f;
    if (moveLeft)
    {
      hand = _rightHand;
      startPos = -100f;
      endPos = 1100f;
    }

    if (hand == null)
    {
      return;
    }

    hand.Play(true, 0.06f, "main", 0, false);

    PointInterpolate interpolate = hand.GetAnimationGroup().GetComponent<PointInterpolate>();

    if (interpolate == null)
    {
      interpolate = hand.GetAnimationGroup().AddComponent<PointInterpolate>();
    }


    interpolate.Initialize(new Vector2(startPos, 20), new Vector2(endPos, 20), 4, hand);


    GameObject anim_timer = new GameObject();
    anim_timer.name = "animation_hand_timer";
    anim_timer.transform.parent = hand.GetAnimationGroup().transform;

    Countdowntimer countdown = anim_timer.GetComponent<Countdowntimer>();
    if (countdown == null)
    {
      countdown = anim_timer.AddComponent<Countdowntimer>();
    }

    countdown.Initialize(Random.Range(10f, 15f), "PlayHandAnimation", anim_timer, this, null);
    countdown.StartTimer();

  }

  /// <summary>
  /// For a new profile, the mode window is shown instead, and its leave callback calls this method
  /// again; ShowModeConfirmation clears _newProfile, so the second call goes through. A queued
  /// cutscene, if any, replaces LevelSelect and is cleared from the profile so it plays only once.
  /// </summary>
  public void EnterLevelSelect()
  {

    if (ShowModeConfirmation())
    {
      return;
    }

    _disableInput = true;

    Debug.Log("ACTIVE PLAYER: " + ProfileManager.GetInstance().GetActiveProfile()._playername);
    Singleton.GetInstance()._fromInterior = false;
    Transition trans = gameObject.AddComponent<Transition>();
    string scene = ProfileManager.GetInstance().GetActiveProfile().LoadCutsceneQueue();
    if (scene == string.Empty)
    {
      scene = "LevelSelect";
    }
    else
    {
      ProfileManager.GetInstance().GetActiveProfile().SaveCutsceneQueue(string.Empty);
      // _fromInterior is set only on the path to a queued cutscene.
      Singleton.GetInstance()._fromInterior = true;
    }

    Debug.Log("TRANSITIONING TO: " + scene);

    trans.Initialize(false, scene);
  }


  /// <summary>
  /// Returns true when it showed the window, telling the caller to stop. The window is created once
  /// and then reused from the Singleton.
  /// </summary>
  public bool ShowModeConfirmation()
  {
    if (!ProfileManager.GetInstance().GetActiveProfile()._newProfile)
    {
      return false;
    }

    if (Singleton.GetInstance()._relaxedWindow == null)
    {
      var window = new GameObject();
      window.name = "relaxedwindow";

      RelaxedWindow relaxedWindow = window.AddComponent<RelaxedWindow>();
      relaxedWindow.Init();

      Singleton.GetInstance()._relaxedWindow = relaxedWindow;
    }

    Singleton.GetInstance()._relaxedWindow.Show();
    Singleton.GetInstance()._relaxedWindow.SetCallbackOnLeave("EnterLevelSelect", this, null);

    ProfileManager.GetInstance().GetActiveProfile()._newProfile = false;

    return true;
  }

  public void EnterOptions()
  {
    Debug.Log("Entering EnterOptions");


    // Created on first use and kept in the Singleton, so later calls reuse it.
    if (Singleton.GetInstance()._optionsWindow == null)
    {
      GameObject optionsWindow = new GameObject();
      OptionsWindow menu = optionsWindow.AddComponent<OptionsWindow>();
      menu.Init();
      Singleton.GetInstance()._optionsWindow = menu;
    }

    Singleton.GetInstance()._optionsWindow.Show(false);
    ShowBlack();

  }

  public void EnterCredits()
  {
    Debug.Log("Entering EnterCredits");
    Transition trans = gameObject.AddComponent<Transition>();

    // With cheats off, the end-credits flag is cleared; with cheats on, its current value is kept.
    if (!ConsVariable.AllowCheats)
    {
      Singleton.GetInstance()._isEndCredits = false;
    }
    string scene = "CreditsAnimations";

    trans.Initialize(false, scene);
  }

  public void QuitMainmenu()
  {
    Debug.Log("Entering QuitMainmenu");
    if (Singleton.GetInstance()._confirmationWindow == null)
    {
      ConfirmationWindow win = new ConfirmationWindow();
      win.Initialize();
      Singleton.GetInstance()._confirmationWindow = win;
    }

    // Confirming runs the "ExitGame" action.
    Singleton.GetInstance()._confirmationWindow.SetString("confirmexit", "exitgame", true, true);
    Singleton.GetInstance()._confirmationWindow.SetConfirmationAction("ExitGame");
  }

  public void Minigames()
  {
    Debug.Log("Entering QuitMainmenu");
  }

  public void ChangePlayer()
  {
    Debug.Log("Entering ChangePlayer");

    if (Singleton.GetInstance()._profileWindow == null)
    {

      ProfilesWindow profiles = new ProfilesWindow();
      profiles.Initialize();
      Singleton.GetInstance()._profileWindow = profiles;
    }

    Singleton.GetInstance()._profileWindow.Show(true);
    ShowBlack();
  }

  public void HowToPlay()
  {
    Transition trans = gameObject.AddComponent<Transition>();
    string scene = "howtobury";
    Debug.Log("TRANSITIONING TO: " + scene);

    trans.Initialize(false, scene);
  }



  /// <summary>
  /// Stores the name and binds the click handler by method name. The checks run in order and the
  /// first matching substring wins, so a name containing two keys gets the earlier action, and a
  /// name matching none gets no action.
  /// </summary>
  public void SetCallBackForButton(Button button, string name)
  {
    button._buttonname = name;

    if (name.Contains("playbutton"))
    {
      button.SetActionUponClick("EnterLevelSelect", this);
      button.SetSound("zombielaugh");
    }
    else if (name.Contains("optionsbutton"))
    {
      button.SetActionUponClick("EnterOptions", this);
    }
    else if (name.Contains("creditsbutton"))
    {
      button.SetActionUponClick("EnterCredits", this);
    }
    else if (name.Contains("quitbutton"))
    {
      button.SetActionUponClick("QuitMainmenu", this);
    }
    else if (name.Contains("changebutton"))
    {
      button.SetActionUponClick("ChangePlayer", this);
    }
    else if (name.Contains("minigamesbutton"))
    {
      button.SetActionUponClick("Minigames", this);
      // The minigames button is bound but disabled.
      button.SetDisabled(true);
    }
    else if (name.Contains("instructions"))
    {
      button.SetActionUponClick("HowToPlay", this);
    }
    else if (name.Contains("achievement"))
    {
      button.SetActionUponClick("ViewAchievements", this);
    }
  }
  #region Input Handling

  /// <summary>
  /// Offers the press to each button in order and stops at the first one that accepts it; the
  /// result says whether any button did.
  /// </summary>
  public bool MouseDown(float x, float y)
  {
    if (_disableInput)
    {
      return false;
    }

    bool ret = false;
    foreach (Button button in _buttonInUI)
    {
      ret = button.MouseDown(x, y);

      if (ret)
      {
        break;
      }
    }
    return ret;
  }

  /// <summary>
  /// Every button gets the move, so each one can follow the pointer.
  /// </summary>
  public void MouseMove(float x, float y)
  {
    if (_disableInput)
    {
      return;
    }

    foreach (Button button in _buttonInUI)
    {
      button.MouseMove(x, y);
    }
  }

  /// <summary>
  /// Offers the release to each button in order and stops at the first one that accepts it.
  /// </summary>
  public bool MouseUp(float x, float y)
  {
    if (_disableInput)
    {
      return false;
    }
    bool ret = false;
    foreach (Button button in _buttonInUI)
    {
      ret = button.MouseUp(x, y);

      if (ret)
      {
        break;
      }
    }
    return ret;
  }
  #endregion

  /// <summary>
  /// While LOADING exists, runs one load step per frame and nothing else. Afterwards it refreshes
  /// the name label, skips input during a transition, polls input, hides the overlay once MAINGAME
  /// is the top input layer again, and scrolls the clouds.
  /// </summary>
  private void Update()
  {
    if (_inputmanager.LayerExist(eInputLayers.LOADING))
    {
      LoadByPercent();
      // A counter at -1 stays at -1.
      _loadIdx = _loadIdx != -1 ? _loadIdx + 1 : _loadIdx;
      return;
    }


    if (_name != null && ProfileManager.GetInstance().GetActiveProfile() != null)
    {
      _name.SetTextWithResize(ProfileManager.GetInstance().GetActiveProfile()._playername);
    }

    if (Singleton.GetInstance()._transitioning)
    {
      return;
    }
    Singleton.GetInstance()._inputManager.MouseMove();
    Singleton.GetInstance()._inputManager.MouseDown();
    Singleton.GetInstance()._inputManager.MouseUp();

    // The overlay is shown when options or profile windows open over the menu; once the menu layer
    // is back on top, it is hidden and the texts return to the normal colour.
    if (_black != null && _black.GetVisibility() && Singleton.GetInstance()._inputManager.GetTopLayer() == eInputLayers.MAINGAME)
    {
      _black.Hide();
      foreach (Text text in _UITexts)
      {
        text.SetColor(ConsVariable.stonegreen);
      }
    }

    foreach (Sprite sprite in _clouds)
    {
      Vector2 pos = sprite.GetPosition(false);

      pos.x -= Time.deltaTime * _cloudspeed;
      // Each cloud moves left by deltaTime times _cloudspeed; once it reaches -SCREEN_WIDTH it
      // jumps to +SCREEN_WIDTH, one width behind its partner.
      if (pos.x <= -GameConstants.SCREEN_WIDTH)
      {
        pos.x = GameConstants.SCREEN_WIDTH;
      }
      sprite.SetPosition(pos.x, pos.y, false, true);

    }
  }

  /// <summary>
  /// Destroys the Singleton-held windows, this menu's animations and the overlay when the menu goes
  /// away. The relaxed, create and profile windows are also set to null, so their lazy creators
  /// build new ones next time.
  /// </summary>
  private void OnDisable()
  {
    if (Singleton.GetInstance()._relaxedWindow != null)
    {
      Singleton.GetInstance()._relaxedWindow.Destroy();
    }

    if (Singleton.GetInstance()._createWindow != null)
    {
      Singleton.GetInstance()._createWindow.Destroy();
    }

    if (Singleton.GetInstance()._profileWindow != null)
    {
      Singleton.GetInstance()._profileWindow.Destroy();
    }

    if (Singleton.GetInstance()._optionsWindow != null)
    {
      Singleton.GetInstance()._optionsWindow.Destroy();
    }

    foreach (AnimatedSprite anim in _animations)
    {
      anim.DestroyAnimation();
    }
    _animations.Clear();

    if (_bats != null)
    {
      _bats.DestroyAnimation();
    }
    _bats = null;

    if (_black != null)
    {
      _black.DestroyOverlay();
    }

    Singleton.GetInstance()._relaxedWindow = null;
    Singleton.GetInstance()._createWindow = null;
    Singleton.GetInstance()._profileWindow = null;
    Singleton.GetInstance().SinglesReset();
  }

  /// <summary>
  /// Opens the profile window and its create dialog with the "typename" prompt from the string
  /// table.
  /// </summary>
  private void ShowCreateProfile()
  {
    ChangePlayer();
    Singleton.GetInstance()._profileWindow.ShowCreateWindow(Singleton.GetInstance()._stringManager.GetStringFromTable("typename"));
    ShowBlack();
  }

  public void ViewAchievements()
  {
    Transition trans = gameObject.AddComponent<Transition>();
    string scene = "achievements";
    Debug.Log("TRANSITIONING TO: " + scene);

    trans.Initialize(false, scene);
  }

  /// <summary>
  /// Relies on _black, which load step 7 creates.
  /// </summary>
  private void ShowBlack()
  {
    _black.Show();
    foreach (Text text in _UITexts)
    {
      text.SetColor(ConsVariable.stonegreen_dark);
    }
  }
}
