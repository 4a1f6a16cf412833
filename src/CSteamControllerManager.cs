/*
 * Turns Steam Controller input into game input for a Unity scene, and drives a virtual cursor from
 * it. Initialize resolves the handles for every action set and action by enum name. After that,
 * digital and analog queries read Steam at most once per action per frame, through caches reset on
 * Time.frameCount. Each Update builds a nav direction from the up, down, left and right actions.
 * It then moves a reference position with swipe or stick deltas, snaps it to
 * CControllerCursorAnchor objects by UI navigation or bubble snapping, smooths it and writes it to
 * the OS cursor through ProMouse. Timestamps for cursor, nav, buttons and mouse decide whether the
 * controller or the mouse is in charge. UpdateActionSet switches which set and actions are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using UnityEngine;
using Steamworks;

public class CSteamControllerManager : MonoBehaviour
{
  /// <summary>
  /// Assigned in Awake, so it refers to whichever instance woke last.
  /// </summary>
  public static CSteamControllerManager instance;

  public Camera uiCamera;
  public Camera bubbleCamera;
  public UITexture fakeCursor;

  [Header("Action Sets")]
  public ActionSetScreenAssignment[] actionSetScreenAssignments;
  public ESteamControllerActionSet defaultActionSet;

  [Header("UI Navigation")]
  [Range(0f, 90f)]
  public float navDirScanAngle = 45f;
  [Range(0f, 0.1f)]
  public float navSmoothing = 0f;
  /// <summary>
  /// When the current standard anchor turns invalid, the nearest-anchor search repeats each frame;
  /// from search number (this - 1) on it clears the anchor first. With 2, that is from the second
  /// search.
  /// </summary>
  public int navNewScreenAutoSnapFrames = 2;
  /// <summary>
  /// Seconds a direction must be held before auto-repeat starts; navHoldSkipTime is the interval
  /// between repeats after that.
  /// </summary>
  public float navHoldDelay = 0.45f;
  public float navHoldSkipTime = 0.08f;

  [Header("Scrolling")]
  [Range(0.4f, 2.5f)]
  public float swipeScrollSensitivity = 1f;
  [Range(0.4f, 2.5f)]
  public float joystickScrollSensitivity = 1f;
  public bool allowHorizontalScroll = true;

  [Header("Bubble Snapping")]
  public float bsMoveThreshold = 23.15f;
  /// <summary>
  /// Number of recent deltas averaged for the snap direction; it also caps the scroll direction
  /// buffer.
  /// </summary>
  public int bsSamplesForDirAvg = 9;
  [Range(0f, 45f)]
  public float bsDirScanAngle = 26.6f;
  [Range(0f, 0.1f)]
  public float bsSmoothing = 0.0232f;
  [Range(0, 150)]
  public int bsBreakoutPixels = 22;
  [Range(0.01f, 5f)]
  public float bsHoldThreshold = 0.296f;

  [Header("Joystick Cursor")]
  public float joystickCursorSensitivity = 18.7f;
  /// <summary>
  /// Evaluated at the stick magnitude; the result, times joystickCursorSensitivity, becomes the
  /// cursor speed along the stick's direction.
  /// </summary>
  public AnimationCurve joystickCursorCurve;

  [Header("Debug")]
  [Tooltip("Show currrent action set and state of all inputs being read from the controller.")]
  public bool debugInput;
  public bool debugTuning;
  [Tooltip("Simulate the controller cursor using keys Y G H J.")]
  public bool debugCursorWithKeys;
  [Tooltip("Simulate controller Up Down Left Right actions using keys F C V B.")]
  public bool debugUDLRWithKeys;
  [Tooltip("Shows a debug overlay in the build containing text input logs.")]
  public bool debugTextInput;
  public bool debugFakeCursor;

  /// <summary>
  /// Refilled by GetConnectedControllers on each check; only index 0 is used as the active
  /// controller.
  /// </summary>
  private ControllerHandle_t[] controllerHandles = new ControllerHandle_t[Constants.STEAM_CONTROLLER_MAX_COUNT];
  /// <summary>
  /// Filled once in Initialize; each enum member's name is passed to Steam as the action or set
  /// name.
  /// </summary>
  private Dictionary<ESteamControllerActionSet, ControllerActionSetHandle_t> actionSetHandles = new Dictionary<ESteamControllerActionSet, ControllerActionSetHandle_t>();
  private Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionHandle_t> digitalActionHandles = new Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionHandle_t>();
  private Dictionary<ESteamControllerAnalogAction, ControllerAnalogActionHandle_t> analogActionHandles = new Dictionary<ESteamControllerAnalogAction, ControllerAnalogActionHandle_t>();
  /// <summary>
  /// Per-frame cache of digital reads; digitalActionDataPrevious holds the prior frame's cache for
  /// press and release edges.
  /// </summary>
  private Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionData_t> digitalActionData = new Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionData_t>();
  private Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionData_t> digitalActionDataPrevious = new Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionData_t>();
  private Dictionary<ESteamControllerAnalogAction, ControllerAnalogActionData_t> analogActionData = new Dictionary<ESteamControllerAnalogAction, ControllerAnalogActionData_t>();
  [NonSerialized]
  public HashSet<CControllerCursorAnchor> cursorAnchors = new HashSet<CControllerCursorAnchor>();

  public ESteamControllerActionSet currentActionSet { get; set; }
  public ESteamControllerDigitalAction currentSelectAction { get; set; }
  /// <summary>
  /// These current* fields are chosen by UpdateCrossSetActions for the active action set.
  /// </summary>
  private ESteamControllerAnalogAction currentSwipeCursorAction;
  private ESteamControllerAnalogAction currentJoystickCursorAction;
  private ESteamControllerAnalogAction currentSwipeScrollAction;
  private ESteamControllerAnalogAction currentJoystickScrollAction;
  private ESteamControllerDigitalAction currentUpAction;
  private ESteamControllerDigitalAction currentDownAction;
  private ESteamControllerDigitalAction currentLeftAction;
  private ESteamControllerDigitalAction currentRightAction;
  /// <summary>
  /// bubbleCamera in MainGame, uiCamera otherwise; used for nav-smoothing unsnap and the priority
  /// nearest search.
  /// </summary>
  private Camera currentCamera;

  /// <summary>
  /// Held in a field so the Steam callback registration stays referenced while the manager lives.
  /// </summary>
  private Callback<GamepadTextInputDismissed_t> gamepadTextInputDismissedCallback;

  /// <summary>
  /// Set at the end of Initialize; until then controller checks and cursor updates do nothing.
  /// </summary>
  private bool initialized = false;
  private ControllerHandle_t activeControllerHandle;
  /// <summary>
  /// Time.time of the last digital query that returned true; one input to controllerActive.
  /// </summary>
  private float controllerButtonTimeStamp;
  /// <summary>
  /// Frame number of the last cache reset; -1 forces a reset on the first query.
  /// </summary>
  private int lastDigitalActionCall = -1,
              lastAnalogActionCall = -1;
  /// <summary>
  /// Recent combined scroll samples used to choose the dominant scroll axis.
  /// </summary>
  private Queue<Vector2> scrollBuffer = new Queue<Vector2>();

  /// <summary>
  /// Scratch buffer filled by Steam with action origins, shared by both GetGlyphNames overloads.
  /// </summary>
  private EControllerActionOrigin[] actionOrigins = new EControllerActionOrigin[Constants.STEAM_CONTROLLER_MAX_ORIGINS];
  /// <summary>
  /// Maps each origin to a glyph name; empty names mean no glyph, and GetGlyphNames skips them.
  /// </summary>
  public Dictionary<EControllerActionOrigin, string> actionOriginGlyphLookup = new Dictionary<EControllerActionOrigin, string>
  {
    { EControllerActionOrigin.k_EControllerActionOrigin_None                     , "" },
    { EControllerActionOrigin.k_EControllerActionOrigin_A                        , "button_a" },
    { EControllerActionOrigin.k_EControllerActionOrigin_B                        , "button_b" },
    { EControllerActionOrigin.k_EControllerActionOrigin_X                        , "button_x" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Y                        , "button_y" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftBumper               , "shoulder_l" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightBumper              , "shoulder_r" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftGrip                 , "grip_l" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightGrip                , "grip_r" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Start                    , "button_start" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Back                     , "button_select" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_Touch            , "pad_l_touch" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_Swipe            , "pad_l_swipe" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_Click            , "pad_l_click" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_DPadNorth        , "pad_l_dpad_n" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_DPadSouth        , "pad_l_dpad_s" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_DPadWest         , "pad_l_dpad_w" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftPad_DPadEast         , "pad_l_dpad_e" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_Touch           , "pad_r_touch" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_Swipe           , "pad_r_swipe" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_Click           , "pad_r_click" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_DPadNorth       , "pad_r_dpad_n" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_DPadSouth       , "pad_r_dpad_s" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_DPadWest        , "pad_r_dpad_w" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightPad_DPadEast        , "pad_r_dpad_e" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftTrigger_Pull         , "trigger_l_pull" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftTrigger_Click        , "trigger_l_click" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightTrigger_Pull        , "trigger_r_pull" },
    { EControllerActionOrigin.k_EControllerActionOrigin_RightTrigger_Click       , "trigger_r_click" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftStick_Move           , "stick_move" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftStick_Click          , "stick_click" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftStick_DPadNorth      , "stick_dpad_n" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftStick_DPadSouth      , "stick_dpad_s" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftStick_DPadWest       , "stick_dpad_w" },
    { EControllerActionOrigin.k_EControllerActionOrigin_LeftStick_DPadEast       , "stick_dpad_e" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Gyro_Move                , "gyro" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Gyro_Pitch               , "" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Gyro_Yaw                 , "" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Gyro_Roll                , "" },
    { EControllerActionOrigin.k_EControllerActionOrigin_Count                    , "" },
  };

  /// <summary>
  /// Frame of the last controller check, so Steam is polled at most once per frame;
  /// firstControllerDetected makes SetScreenMaxResolution run only on the first detection.
  /// </summary>
  private int lastControllerCheck = -1;
  private bool controllerDetected;
  private bool firstControllerDetected;

  private void Awake()
  {
    instance = this;
  }

  /// <summary>
  /// SteamController.Init must come before the handle lookups. uiCamera and bubbleCamera should be
  /// assigned before this, because UpdateCrossSetActions copies one of them into currentCamera.
  /// </summary>
  public void Initialize()
  {
    SteamController.Init();

    foreach (ESteamControllerActionSet actionSet in Enum.GetValues(typeof(ESteamControllerActionSet)))
      actionSetHandles[actionSet] = SteamController.GetActionSetHandle(actionSet.ToString());
    foreach (ESteamControllerDigitalAction action in Enum.GetValues(typeof(ESteamControllerDigitalAction)))
    {
      // none is the "no action" value that the query methods reject, so it gets no handle.
      if (action != ESteamControllerDigitalAction.none)
        digitalActionHandles[action] = SteamController.GetDigitalActionHandle(action.ToString());
    }
    foreach (ESteamControllerAnalogAction action in Enum.GetValues(typeof(ESteamControllerAnalogAction)))
    {
      if (action != ESteamControllerAnalogAction.none)
        analogActionHandles[action] = SteamController.GetAnalogActionHandle(action.ToString());
    }

    currentActionSet = defaultActionSet;
    // Selects the actions and camera that match the default set before any query runs.
    UpdateCrossSetActions();

    gamepadTextInputDismissedCallback = Callback<GamepadTextInputDismissed_t>.Create(TextInputDismissed);
    // Routes the SC_INPUT_CHAT_MESSAGE action to the Steam text-input chat flow.
    CActionManager.instance.AddListener("SC_INPUT_CHAT_MESSAGE", StartChatMessageAction, gameObject);

    // Set last, so queries made during setup still report no controller.
    initialized = true;
  }

  public bool GetAction(ESteamControllerDigitalAction action)
  {
    return GetAction(action, upDown: 0);
  }

  /// <param name="upDown">0 = normal, 1 = button up, -1 = button down</param>
  private bool GetAction(ESteamControllerDigitalAction action, int upDown)
  {
    if (action != ESteamControllerDigitalAction.none && CheckConnectedControllers())
    {
      if (lastDigitalActionCall != Time.frameCount)
      {
        // Copied before Clear, because the snapshot must survive the reset of the live cache.
        digitalActionDataPrevious = new Dictionary<ESteamControllerDigitalAction, ControllerDigitalActionData_t>(digitalActionData);
        digitalActionData.Clear();
        lastDigitalActionCall = Time.frameCount;
      }
      // Later queries for the same action in this frame reuse the first read instead of calling
      // Steam again.
      if (!digitalActionData.TryGetValue(action, out ControllerDigitalActionData_t actionData))
      {
        actionData = SteamController.GetDigitalActionData(activeControllerHandle, digitalActionHandles[action]);
        digitalActionData[action] = actionData;
      }

      ControllerDigitalActionData_t previousActionData;
      bool hadActive = false;
      bool hadState = false;

      // Previous state is read only for edge queries; if the action wasn't read last frame,
      // hadActive stays false and no edge is reported.
      if (upDown != 0 && digitalActionDataPrevious.TryGetValue(action, out previousActionData))
      {
        hadActive = previousActionData.bActive != 0;
        hadState = previousActionData.bState != 0;
      }

      // bActive is zero when the action isn't in the active set, so such actions never report
      // true.
      if (actionData.bActive != 0)
      {
        // Normal
        if (((upDown == 0 && actionData.bState != 0) ||
            // Down
            (upDown < 0 && actionData.bState != 0 && hadActive && !hadState) ||
            // Up
            (upDown > 0 && actionData.bState == 0 && hadActive && hadState)))
        {
          // Any true result counts as controller activity for controllerActive.
          controllerButtonTimeStamp = Time.time;
          return true;
        }
      }
    }
    return false;
  }

  public bool GetActionUp(ESteamControllerDigitalAction action)
  {
    return GetAction(action, upDown: 1);
  }

  public bool GetActionDown(ESteamControllerDigitalAction action)
  {
    return GetAction(action, upDown: -1);
  }

  /// <summary>
  /// Uses the same per-frame caching as the digital query, without a previous frame. It returns
  /// false and a zero vector for none, for no controller, or for an inactive action.
  /// </summary>
  public bool GetAction(ESteamControllerAnalogAction action, out Vector2 state)
  {
    if (action != ESteamControllerAnalogAction.none && CheckConnectedControllers())
    {
      if (lastAnalogActionCall != Time.frameCount)
      {
        analogActionData.Clear();
        lastAnalogActionCall = Time.frameCount;
      }
      if (!analogActionData.TryGetValue(action, out ControllerAnalogActionData_t actionData))
      {
        actionData = SteamController.GetAnalogActionData(activeControllerHandle, analogActionHandles[action]);
        analogActionData[action] = actionData;
      }
      if (actionData.bActive != 0)
      {
        state.x = actionData.x;
        state.y = actionData.y;
        return true;
      }
    }
    state = Vector2.zero;
    return false;
  }

  /// <summary>
  /// Combines swipe and stick input into one per-frame cursor delta in screen pixels, and returns
  /// whether there is any movement.
  /// </summary>
  public bool GetCursorAction(out Vector2 cursorDelta)
  {
    GetAction(currentSwipeCursorAction, out cursorDelta);
    // Only the swipe's y is flipped; the stick's y is used as read.
    cursorDelta.y = -cursorDelta.y;

    GetAction(currentJoystickCursorAction, out Vector2 analogState);
    // Skipping a zero stick avoids dividing by a zero magnitude.
    if (analogState != Vector2.zero)
    {
      float magnitude = analogState.magnitude;
      // Rescales the stick so its length becomes curve(magnitude) * sensitivity. Stick (0.6, 0.8)
      // has magnitude 1; if the curve gives 1 there, the delta is (11.22, 14.96) px with
      // sensitivity 18.7.
      cursorDelta += analogState * (joystickCursorCurve.Evaluate(magnitude) / magnitude) * joystickCursorSensitivity;
    }

    return cursorDelta != Vector2.zero;
  }

  /// <summary>
  /// Returns one scroll amount from swipe and stick together. Swipe is divided by 1080 and stick by
  /// 8 * 8.0625 = 64.5: a full stick at sensitivity 1 gives about 0.0155 per frame, and a 108 px
  /// swipe gives 0.1.
  /// </summary>
  public float GetScrollAction()
  {
    if (!CheckConnectedControllers())
      return 0f;

    // Direction averaging
    GetAction(currentSwipeScrollAction, out Vector2 swipeScrollState);
    swipeScrollState.y = -swipeScrollState.y;
    GetAction(currentJoystickScrollAction, out Vector2 joystickScrollState);
    Vector2 averageDirection = Vector2.zero;
    if (allowHorizontalScroll)
    {
      // The buffer keeps the last bsSamplesForDirAvg combined samples; their average picks the
      // axis.
      scrollBuffer.Enqueue(swipeScrollState + joystickScrollState);
      while (scrollBuffer.Count > bsSamplesForDirAvg)
        scrollBuffer.Dequeue();
      int count = scrollBuffer.Count;
      foreach (Vector2 sample in scrollBuffer)
        averageDirection += sample;
      averageDirection /= count;

      // The horizontal axis wins only when its averaged size is strictly larger; a tie scrolls
      // vertically.
      if (Mathf.Abs(averageDirection.x) > Mathf.Abs(averageDirection.y))
        return swipeScrollState.x * swipeScrollSensitivity / 1080f + joystickScrollState.x * joystickScrollSensitivity / 8f / 8.0625f;
      else
        return swipeScrollState.y * swipeScrollSensitivity / 1080f + joystickScrollState.y * joystickScrollSensitivity / 8f / 8.0625f;
    }
    else
      return swipeScrollState.y * swipeScrollSensitivity / 1080f + joystickScrollState.y * joystickScrollSensitivity / 8f / 8.0625f;
  }

  /// <summary>
  /// Asks Steam which origins the action is bound to in the current set on the active controller,
  /// and maps them to glyph names, with "_small" added when requested. It returns the number of
  /// names.
  /// </summary>
  public int GetGlyphNames(ESteamControllerDigitalAction action, out List<string> names, bool smallerVersion = false)
  {
    names = new List<string>();
    int originsCount = SteamController.GetDigitalActionOrigins(activeControllerHandle, actionSetHandles[currentActionSet], digitalActionHandles[action], actionOrigins);
    for (int i = 0; i < originsCount; i++)
    {
      string name = actionOriginGlyphLookup[actionOrigins[i]];
      if (!string.IsNullOrEmpty(name))
        names.Add(name + (smallerVersion ? "_small" : ""));
    }
    return names.Count;
  }

  public int GetGlyphNames(ESteamControllerAnalogAction action, out List<string> names, bool smallerVersion = false)
  {
    names = new List<string>();
    int originsCount = SteamController.GetAnalogActionOrigins(activeControllerHandle, actionSetHandles[currentActionSet], analogActionHandles[action], actionOrigins);
    for (int i = 0; i < originsCount; i++)
    {
      string name = actionOriginGlyphLookup[actionOrigins[i]];
      if (!string.IsNullOrEmpty(name))
        names.Add(name + (smallerVersion ? "_small" : ""));
    }
    return names.Count;
  }

  /// <summary>
  /// Polls Steam once per frame. It uses only the first connected controller and activates the
  /// current action set on it at every check, so a set chosen by UpdateActionSet takes effect on
  /// the next check. Before Initialize it returns the stored false.
  /// </summary>
  private bool CheckConnectedControllers()
  {
    if (lastControllerCheck != Time.frameCount && initialized)
    {
      bool wasDetected = controllerDetected;

      if (SteamController.GetConnectedControllers(controllerHandles) > 0)
      {
        if (!firstControllerDetected)
        {
          SetScreenMaxResolution();
          firstControllerDetected = true;
        }
        controllerDetected = true;
        activeControllerHandle = controllerHandles[0];
        // Reactivating every check keeps the controller on currentActionSet even after the set
        // changes.
        SteamController.ActivateActionSet(activeControllerHandle, actionSetHandles[currentActionSet]);
      }
      else
        controllerDetected = false;

      lastControllerCheck = Time.frameCount;

      // In the MainGame set, a change in connection state refreshes the ability subscreen if it is
      // shown.
      if (isMainGameActionSet && controllerDetected != wasDetected)
      {
        CHUDAbilitySubScreen abilitySubscreen = CHUDScreen.instance.abilitySubscreen;
        if (abilitySubscreen.gameObject.activeInHierarchy)
          abilitySubscreen.Refresh();
      }
    }
    return controllerDetected;
  }

  /// <summary>
  /// Picks the listed resolution with the largest pixel area; on equal area the earlier entry
  /// stays. It switches to that resolution in full screen and copies it into the video settings and
  /// the options screen's target, then repopulates that screen's dropdown.
  /// </summary>
  private void SetScreenMaxResolution()
  {
    Resolution[] resolutions = Screen.resolutions;
    // Starts at 0x0, so the first entry with any positive area replaces it.
    Resolution maxResolution = new Resolution();
    for (int i = 0; i < resolutions.Length; i++)
    {
      if ((resolutions[i].width * resolutions[i].height) > (maxResolution.width * maxResolution.height))
        maxResolution = resolutions[i];
    }

    Debug.Log("Setting screen resolution: " + maxResolution.width + "x" + maxResolution.height + " resolutions: " + resolutions.Length);
    Screen.SetResolution(maxResolution.width, maxResolution.height, true);

    COptionsManager.instance.videoSettings.windowWidth = maxResolution.width;
    COptionsManager.instance.videoSettings.windowHeight = maxResolution.height;

    CMainOptionsSubScreen mainOptionsSubScreen = CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Main_Sub_Options") as CMainOptionsSubScreen;
    mainOptionsSubScreen.mnTargetResWidth = maxResolution.width;
    mainOptionsSubScreen.mnTargetResHeight = maxResolution.height;
    StartCoroutine(mainOptionsSubScreen.PopulateResolutionDropdown(true));
  }

  /// <summary>
  /// Matches on the screen's runtime type, not the instance. The first assignment in array order
  /// wins, and any screen without a match uses defaultActionSet.
  /// </summary>
  public void UpdateActionSet(IGameScreen screen)
  {
    foreach (ActionSetScreenAssignment screenAssignment in actionSetScreenAssignments)
    {
      foreach (IGameScreen setScreen in screenAssignment.screens)
      {
        if (setScreen.GetType() == screen.GetType())
        {
          currentActionSet = screenAssignment.actionSet;
          UpdateCrossSetActions();
          return;
        }
      }
    }
    currentActionSet = defaultActionSet;
    UpdateCrossSetActions();
  }

  private void StartChatMessageAction(CActionManager.ActionType actionType)
  {
    // Opens chat input only on the START phase and only in multiplayer games that aren't AI games;
    // the limit is 230 characters.
    if (actionType == CActionManager.ActionType.START && CGameManager.IsMultiplayerGame && !CGameManager.IsAIGame)
      OpenTextInput(230, TrySubmitChatMessage, CLocalisationManager.GetText("MP_Chat_Message"));
  }

  /// <summary>
  /// Only one callback is pending at a time, so a second call replaces the first. The stored limit
  /// is reused when the entered text is read back.
  /// </summary>
  public void OpenTextInput(int characterLimit, Action<string> onDismissed, string textDescription, string existingText = "")
  {
    textInputCallback = onDismissed;
    textInputCharacterLimit = (uint)characterLimit;
    SteamUtils.ShowGamepadTextInput(EGamepadTextInputMode.k_EGamepadTextInputModeNormal, EGamepadTextInputLineMode.k_EGamepadTextInputLineModeMultipleLines, textDescription, textInputCharacterLimit, existingText);
    if (debugTextInput)
      textInputDebugString += "Text input opened, char limit: " + textInputCharacterLimit + "\n\n";
  }

  /// <summary>
  /// Steam's dismissal callback. If input was cancelled, the text stays empty and the callback
  /// still gets "". The callback is cleared after one call, so it fires once per OpenTextInput.
  /// </summary>
  private void TextInputDismissed(GamepadTextInputDismissed_t info)
  {
    if (debugTextInput)
      textInputDebugString += "TextInputDismissed() called\n";

    string text = "";
    if (info.m_bSubmitted)
    {
      if (debugTextInput)
        textInputDebugString += "...text submitted, retrieving...\n";
      SteamUtils.GetEnteredGamepadTextInput(out text, textInputCharacterLimit);
      if (debugTextInput)
        textInputDebugString += "...text: '" + text + "'\n";
    }

    if (textInputCallback != null)
    {
      if (debugTextInput)
        textInputDebugString += "...callback exists, sending '" + text + "'\n\n";
      textInputCallback(text.Trim());
      textInputCallback = null;
    }
  }

  private void TrySubmitChatMessage(string message)
  {
    // Cancelled input reaches here as "" and is dropped.
    if (string.IsNullOrEmpty(message))
      return;
    CChatOverlay chatOverlay = CHUDScreen.instance.chatOverlay;
    if (chatOverlay != null)
      chatOverlay.SubmitChat(message);
  }

  /// <summary>
  /// Rebuilds both nav vectors each frame: combinedNavDirection from presses this frame,
  /// combinedNavHoldDirection from held buttons. Opposite buttons cancel, so up and down together
  /// give y = 0. Keys F, V, C and B stand in for up, down, left and right when debugUDLRWithKeys is
  /// set.
  /// </summary>
  void Update()
  {
    combinedNavDirection = Vector2.zero;
    combinedNavHoldDirection = Vector2.zero;

    if (GetActionDown(currentUpAction) || (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.F)))
      combinedNavDirection.y++;
    if (GetActionDown(currentDownAction) || (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.V)))
      combinedNavDirection.y--;
    if (GetActionDown(currentLeftAction) || (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.C)))
      combinedNavDirection.x--;
    if (GetActionDown(currentRightAction) || (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.B)))
      combinedNavDirection.x++;

    if (GetAction(currentUpAction) || (debugUDLRWithKeys && Input.GetKey(KeyCode.F)))
      combinedNavHoldDirection.y++;
    if (GetAction(currentDownAction) || (debugUDLRWithKeys && Input.GetKey(KeyCode.V)))
      combinedNavHoldDirection.y--;
    if (GetAction(currentLeftAction) || (debugUDLRWithKeys && Input.GetKey(KeyCode.C)))
      combinedNavHoldDirection.x--;
    if (GetAction(currentRightAction) || (debugUDLRWithKeys && Input.GetKey(KeyCode.B)))
      combinedNavHoldDirection.x++;

    if (!controllerCursorLocked)
    {
      UpdateControllerCursor();
      // The fake cursor shows while the stick or swipe drives the cursor, while nav smoothing
      // runs, or while panning to a bubble.
      UpdateFakeCursor(controllerCursorActive || applyNavSmoothing || cursorSwipePanning);
    }
  }

  /// <summary>
  /// Per-frame cursor driver. When the controller is in charge, it applies deltas, bubble snapping
  /// and UI navigation, then anchor snapping and clamping, then smoothing, and moves the OS cursor.
  /// Otherwise it follows the real mouse and resets the snapping state.
  /// </summary>
  private void UpdateControllerCursor()
  {
    if (!initialized)
      return;

    // Get controller swipe or stick input (1:1 mouse movement)
    GetCursorAction(out Vector2 controllerCursorDelta);

    if (debugCursorWithKeys)
    {
      // Y, H, G and J move by bsMoveThreshold + 1 per frame, so each key alone triggers a bubble
      // snap.
      if (Input.GetKey(KeyCode.Y))
        controllerCursorDelta.y += bsMoveThreshold + 1;
      if (Input.GetKey(KeyCode.H))
        controllerCursorDelta.y -= bsMoveThreshold + 1;
      if (Input.GetKey(KeyCode.G))
        controllerCursorDelta.x -= bsMoveThreshold + 1;
      if (Input.GetKey(KeyCode.J))
        controllerCursorDelta.x += bsMoveThreshold + 1;
    }

    if (controllerCursorDelta.x != 0 || controllerCursorDelta.y != 0)
      controllerCursorTimeStamp = Time.time;
    if (combinedNavDirection != Vector2.zero)
      controllerNavTimeStamp = Time.time;
    if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
      mouseTimeStamp = Time.time;

    ProMouse pMouse = ProMouse.Instance;
    mouseBusy = pMouse.MouseBusy;

    if (controllerActive)
    {
      CUIManager.instance.GetOpenOverlay(out openOverlay);
      UIDropdownPopupList.GetOpenDropdownList(out openDropdown);

      // Cursor deltas apply only when cursor input is at least as recent as nav input and no
      // bubble pan is running.
      bool allowCursorMovement = controllerCursorTimeStamp >= controllerNavTimeStamp && !cursorSwipePanning;

      if (allowCursorMovement)
      {
        // Handle transition/unsnap from UI nav
        if (currentCursorAnchor != null)
        {
          // With nav smoothing, refMousePosition is moved to the anchor's current projection so
          // the delta starts from the anchor itself.
          if (navSmoothing > 0 && currentCursorAnchor.isStandard)
            refMousePosition = currentCamera.WorldToScreenPoint(currentCursorAnchor.transform.position);
          // Standard anchors are released as soon as cursor movement is allowed; other anchors
          // only once the cursor actually moves.
          if (currentCursorAnchor.isStandard || controllerCursorDelta != Vector2.zero)
            currentCursorAnchor = null;
        }

        // Update reference position
        refMousePosition.x += controllerCursorDelta.x;
        refMousePosition.y += controllerCursorDelta.y;

        if (isMainGameActionSet)
          UpdateControllerCursorBubbleNavigation(controllerCursorDelta);
      }

      // Get controller nav input
      if (combinedNavDirection == Vector2.zero && combinedNavHoldDirection != Vector2.zero)
        navHoldTimer += Time.deltaTime;
      else
        navHoldTimer = 0f;
      // After navHoldDelay the held direction repeats. navSkipTimer starts at infinity, so the
      // first repeat fires at once, then about every navHoldSkipTime: with 0.45 and 0.08, steps
      // come at 0.45 s, about 0.53 s, and so on.
      if (navHoldTimer > navHoldDelay)
      {
        if (navSkipTimer > navHoldSkipTime)
        {
          UpdateControllerCursorUINavigation(combinedNavHoldDirection);
          navSkipTimer = 0f;
        }
        else
          UpdateControllerCursorUINavigation(combinedNavDirection);
        navSkipTimer += Time.deltaTime;
      }
      else
      {
        UpdateControllerCursorUINavigation(combinedNavDirection);
        // Keeps the first repeat after a new hold immediate.
        navSkipTimer = float.PositiveInfinity;
      }

      // A slow delta during a pan ends the lock, which lets UpdateRefMousePosition break out of
      // the bubble.
      if (cursorSwipePanning && controllerCursorDelta.sqrMagnitude < bsHoldThreshold * bsHoldThreshold)
        lockToBubble = false;

      // Nav mouse movement calculation
      UpdateRefMousePosition(controllerCursorDelta);

      // Actually moving the mouse
      Vector3 oldMousePosition = smoothedRefMousePosition;
      if (applyNavSmoothing || cursorSwipePanning)
      {
        // Eases the shown cursor toward the target, using bsSmoothing while panning to a bubble
        // and navSmoothing after UI navigation.
        smoothedRefMousePosition = Vector3.SmoothDamp(
          smoothedRefMousePosition,
          refMousePosition,
          ref smoothingVelocity,
          cursorSwipePanning ? bsSmoothing : navSmoothing,
          maxSpeed: float.PositiveInfinity,
          deltaTime: Time.deltaTime);

        if (cursorSwipePanning && !lockToBubble)
        {
          // Treat standard and popup messages differently... popup messages are in place for large part of the pan and therefore requires a very precise check.
          if (currentCursorAnchor.isPopupMessage ?
            (refMousePosition - smoothedRefMousePosition).sqrMagnitude < Mathf.Pow(3f * Screen.height / 1080f, 2) :
            ApproximatelyEqual(smoothedRefMousePosition, refMousePosition))
          {
            cursorSwipePanning = false;
          }
        }
      }
      else
        smoothedRefMousePosition = refMousePosition;

      // Positions are rounded to whole pixels and written only when they changed and ProMouse
      // isn't busy.
      if (!mouseBusy && smoothedRefMousePosition != oldMousePosition)
        pMouse.SetCursorPosition(Mathf.RoundToInt(smoothedRefMousePosition.x), Mathf.RoundToInt(smoothedRefMousePosition.y));
    }
    else
    {
      // Once, on handing control back, the OS cursor is placed at the last anchored position and
      // the anchor is dropped.
      if (currentCursorAnchor != null && !mouseBusy)
      {
        pMouse.SetCursorPosition(Mathf.RoundToInt(refMousePosition.x), Mathf.RoundToInt(refMousePosition.y));
        currentCursorAnchor = null;
      }
      if (!mouseBusy)
        refMousePosition = Input.mousePosition;
      smoothedRefMousePosition = refMousePosition;
      controllerCursorDeltas.Clear();
      cursorSwipePanning = false;
      smoothingVelocity = Vector3.zero;
    }
  }

  /// <summary>
  /// True when a controller is connected and any controller input is at least as recent as the
  /// mouse. Since all stamps start at 0, nav 0 &gt;= mouse 0 holds, so a freshly detected
  /// controller is active before any input.
  /// </summary>
  public bool controllerActive { get { return CheckConnectedControllers() && (controllerCursorTimeStamp > mouseTimeStamp || controllerNavTimeStamp >= mouseTimeStamp || controllerButtonTimeStamp >= mouseTimeStamp); } }
  public bool controllerCursorActive { get { return controllerCursorTimeStamp > mouseTimeStamp && controllerCursorTimeStamp > controllerNavTimeStamp; } }
  /// <summary>
  /// The &gt; 0 check keeps this false until the first nav input.
  /// </summary>
  public bool controllerNavActive { get { return controllerNavTimeStamp > 0 && controllerNavTimeStamp >= mouseTimeStamp && controllerNavTimeStamp >= controllerCursorTimeStamp; } }
  /// <summary>
  /// Outside MainGame, nav smoothing applies whenever nav is the latest input and navSmoothing &gt;
  /// 0. In MainGame it applies only while snapped to a non-bubble anchor.
  /// </summary>
  private bool applyNavSmoothing { get { return navSmoothing > 0 && controllerNavTimeStamp > mouseTimeStamp && controllerNavTimeStamp >= controllerCursorTimeStamp && (!isMainGameActionSet || (currentCursorAnchor != null && currentCursorAnchor.bonusObject == null)); } }
  private bool isMainGameActionSet { get { return currentActionSet == ESteamControllerActionSet.MainGame; } }
  [NonSerialized]
  public CControllerCursorAnchor currentCursorAnchor;
  /// <summary>
  /// Last frame's anchor and its screen position, used to notice that a snapped anchor is moving on
  /// screen.
  /// </summary>
  private CControllerCursorAnchor lastCursorAnchor;
  private Vector3 lastAnchorPosition = screenCenter;
  /// <summary>
  /// Recent cursor deltas for bubble direction averaging; emptied whenever a snap is triggered.
  /// </summary>
  private Queue<Vector2> controllerCursorDeltas = new Queue<Vector2>();
  /// <summary>
  /// cursorSwipePanning is true while easing toward a bubble chosen by a swipe; lockToBubble blocks
  /// breakout until the swipe slows below bsHoldThreshold.
  /// </summary>
  private bool cursorSwipePanning;
  private bool lockToBubble;

  [NonSerialized]
  public CGameOverlay openOverlay;
  [NonSerialized]
  public UIDropdownPopupList openDropdown;

  private float navHoldTimer = 0f;
  /// <summary>
  /// Infinity makes the first auto-repeat fire immediately.
  /// </summary>
  private float navSkipTimer = float.PositiveInfinity;

  /// <summary>
  /// Copied from ProMouse each frame; while it is true, the OS cursor isn't moved.
  /// </summary>
  private bool mouseBusy;
  private bool fakeCursorActive;
  private string fakeCursorDebugString = "-- Fake Cursor Debug --\n\n";

  /// <summary>
  /// Pins the target to the current anchor's screen position, or drops the anchor, then clamps the
  /// target to the screen.
  /// </summary>
  private void UpdateRefMousePosition(Vector2 controllerCursorDelta)
  {
    // Snap cursor to anchor position
    if (currentCursorAnchor != null)
    {
      // Bubble anchors are projected with the bubble camera and all others, popup messages too,
      // with the UI camera.
      Vector3 anchorPosition = (currentCursorAnchor.bonusObject == null || currentCursorAnchor.isPopupMessage ? uiCamera : bubbleCamera).WorldToScreenPoint(currentCursorAnchor.transform.position);

      // The anchor is dropped when it is invalid or off screen. During a pan it is also dropped on
      // a breakout: the cursor moves, the lock is released, the same anchor as last frame has
      // moved on screen, and the shown cursor is within bsBreakoutPixels of the target.
      if (!CursorAnchorValid(currentCursorAnchor, anyType: true) ||
          !IsPositionOnScreen(anchorPosition) ||
          cursorSwipePanning && controllerCursorDelta != Vector2.zero && (!lockToBubble && lastCursorAnchor != null && lastCursorAnchor == currentCursorAnchor && anchorPosition != lastAnchorPosition && (refMousePosition - smoothedRefMousePosition).sqrMagnitude <
            Mathf.Pow((float)bsBreakoutPixels * Screen.height / 1080f, 2)))
      {
        currentCursorAnchor = null;
        // After dropping, movement continues from where the cursor is shown, not from the anchor.
        refMousePosition = smoothedRefMousePosition;
        refMousePosition.x += controllerCursorDelta.x;
        refMousePosition.y += controllerCursorDelta.y;
        cursorSwipePanning = false;
      }
      else
      {
        refMousePosition = anchorPosition;
        // A kept anchor resets the nearest-search count used for auto-snap on new screens.
        searchNearestCount = 0;
      }

      lastCursorAnchor = currentCursorAnchor;
      lastAnchorPosition = anchorPosition;
    }

    // The range is 0 to size - 1; on a 1920 x 1080 screen x stays in 0..1919.
    refMousePosition.x = Mathf.Clamp(refMousePosition.x, 0, Screen.width - 1);
    refMousePosition.y = Mathf.Clamp(refMousePosition.y, 0, Screen.height - 1);
  }

  /// <summary>
  /// Records the delta. When this frame's delta reaches bsMoveThreshold, it averages the stored
  /// deltas, including this one, and looks for a bubble in that direction. The history is emptied
  /// whether or not one is found. Example: a delta of (20, 15) has length 25, which is at least
  /// 23.15, so it triggers.
  /// </summary>
  private void UpdateControllerCursorBubbleNavigation(Vector2 cursorDelta)
  {
    controllerCursorDeltas.Enqueue(cursorDelta);
    while (controllerCursorDeltas.Count > bsSamplesForDirAvg)
      controllerCursorDeltas.Dequeue();

    if (cursorDelta.sqrMagnitude >= bsMoveThreshold * bsMoveThreshold)
    {
      Vector2 averageDirection = Vector2.zero;
      int count = controllerCursorDeltas.Count;
      while (controllerCursorDeltas.Count > 0)
        averageDirection += controllerCursorDeltas.Dequeue();
      averageDirection /= count;

      if (GetNearestBubbleAnchor(refMousePosition, averageDirection, out CControllerCursorAnchor anchor))
      {
        currentCursorAnchor = anchor;
        cursorSwipePanning = true;
        lockToBubble = true;
        // Setting the velocity to delta / deltaTime lets SmoothDamp continue at the swipe's speed;
        // 30 px at 1/60 s gives 1800 px/s.
        smoothingVelocity = (Vector3)cursorDelta / Time.deltaTime; // Preserve swipe "momentum"
      }
    }
  }

  /// <summary>
  /// Finds the closest valid bubble anchor that is on screen, within bsDirScanAngle of the
  /// direction, and not the current anchor. Closeness is compared as squared screen distance. It
  /// returns false with no candidates, or when CInterfaceManager lists no bonuses.
  /// </summary>
  private bool GetNearestBubbleAnchor(Vector3 currentPosition, Vector2 direction, out CControllerCursorAnchor anchor)
  {
    anchor = null;
    if (CInterfaceManager.instance.mpBonuses.Count <= 0)
      return false;

    float sqrDistance = float.PositiveInfinity;
    foreach (CControllerCursorAnchor bubbleAnchor in cursorAnchors)
    {
      if (CursorAnchorValid(bubbleAnchor, bubble: true))
      {
        if (currentCursorAnchor != null && bubbleAnchor == currentCursorAnchor)
          continue;

        Vector3 anchorPosition = (bubbleAnchor.isPopupMessage ? uiCamera : bubbleCamera).WorldToScreenPoint(bubbleAnchor.transform.position);
        if (!IsPositionOnScreen(anchorPosition))
          continue;

        Vector2 posDirection = new Vector2(anchorPosition.x - currentPosition.x, anchorPosition.y - currentPosition.y);
        // Vector2.Angle is unsigned (0 to 180), so this is a symmetric cone around the direction.
        if (Vector2.Angle(direction, posDirection) <= bsDirScanAngle)
        {
          float sqrDirection = posDirection.sqrMagnitude;
          if (sqrDirection < sqrDistance)
          {
            anchor = bubbleAnchor;
            sqrDistance = sqrDirection;
          }
        }
      }
    }

    return anchor != null;
  }

  private bool IsPositionOnScreen(Vector3 position)
  {
    // Bounds are inclusive of Screen.width and Screen.height, one pixel wider than the clamp in
    // UpdateRefMousePosition.
    return position.x >= 0 && position.x <= Screen.width && position.y >= 0 && position.y <= Screen.height;
  }

  /// <summary>
  /// Switches between the OS cursor and the fake cursor only when the state changes. While the fake
  /// cursor is shown, it is sized and moved each frame.
  /// </summary>
  private void UpdateFakeCursor(bool active)
  {
    if (fakeCursorActive != active)
    {
      if (debugFakeCursor)
      {
        fakeCursorDebugString += "UpdateFakeCursor(controllerCursorActive[" + controllerCursorActive +
                                "] || applyNavSmoothing[" + applyNavSmoothing +
                                "] || cursorSwipePanning[" + cursorSwipePanning + "]) = " + active + " (fake cursor" + (active ? " " : " not ") + "active)\n\n";
      }

      Cursor.visible = !active;
      fakeCursor.gameObject.SetActive(active);
      fakeCursorActive = active;
    }

    if (fakeCursorActive)
    {
      // cursorRatio is the width capped at 16:9 of the height. At 1920 x 1080, both ratios give
      // 1920 and 1080, so the cursor is 32 x 32; at 3840 x 2160 it is 16 x 16.
      float cursorRatio = Mathf.Min(Screen.width, Screen.height * 1.7777778f);
      float cursorRatio2 = Mathf.Min(Screen.height, Screen.width * 0.5625f);
      fakeCursor.width = Mathf.RoundToInt(61440f / cursorRatio);
      fakeCursor.height = Mathf.RoundToInt(34560f / cursorRatio2);
      // Projects the smoothed position through uiCamera and keeps the fake cursor's own z.
      Vector3 worldPoint = uiCamera.ScreenToWorldPoint(smoothedRefMousePosition);
      fakeCursor.transform.position = new Vector3(worldPoint.x, worldPoint.y, fakeCursor.transform.position.z);
    }
  }

  /// <summary>
  /// Locking hides both cursors and stops Update from driving the cursor. Unlocking only clears the
  /// lock; UpdateFakeCursor changes visibility again only when its active state differs from the
  /// stored one.
  /// </summary>
  public void LockAndHideCursor(bool lockedHidden)
  {
    if (lockedHidden)
    {
      Cursor.visible = false;
      fakeCursor.gameObject.SetActive(false);
      fakeCursorActive = false;
    }
    controllerCursorLocked = lockedHidden;
  }

  /// <summary>
  /// For a nonzero direction, pure cardinal moves from a standard anchor first try its primary
  /// link, then its secondary link. Otherwise it takes the nearest valid non-bubble anchor in the
  /// navDirScanAngle cone, and keeps the current anchor if none is found. A priority-aware nearest
  /// search follows when the anchor is a standard one that became invalid, or when no anchor
  /// resulted.
  /// </summary>
  private void UpdateControllerCursorUINavigation(Vector2 navDirection)
  {
    bool forceFindNearest = false;
    if (navDirection != Vector2.zero)
    {
      CControllerCursorAnchor newCursorAnchor = null;
      // Diagonal directions (both x and y nonzero) skip the explicit links and go straight to the
      // cone search.
      if (currentCursorAnchor != null && currentCursorAnchor.isStandard)
      {
        if (navDirection.y > 0f && navDirection.x == 0f) // UP
        {
          if (currentCursorAnchor.up != null && CursorAnchorValid(currentCursorAnchor.up))
            newCursorAnchor = currentCursorAnchor.up;
          else if (currentCursorAnchor.up2 != null && CursorAnchorValid(currentCursorAnchor.up2))
            newCursorAnchor = currentCursorAnchor.up2;
        }
        else if (navDirection.y < 0f && navDirection.x == 0f) // DOWN
        {
          if (currentCursorAnchor.down != null && CursorAnchorValid(currentCursorAnchor.down))
            newCursorAnchor = currentCursorAnchor.down;
          else if (currentCursorAnchor.down2 != null && CursorAnchorValid(currentCursorAnchor.down2))
            newCursorAnchor = currentCursorAnchor.down2;
        }
        else if (navDirection.x < 0f && navDirection.y == 0f) // LEFT
        {
          if (currentCursorAnchor.left != null && CursorAnchorValid(currentCursorAnchor.left))
            newCursorAnchor = currentCursorAnchor.left;
          else if (currentCursorAnchor.left2 != null && CursorAnchorValid(currentCursorAnchor.left2))
            newCursorAnchor = currentCursorAnchor.left2;
        }
        else if (navDirection.x > 0f && navDirection.y == 0f) // RIGHT
        {
          if (currentCursorAnchor.right != null && CursorAnchorValid(currentCursorAnchor.right))
            newCursorAnchor = currentCursorAnchor.right;
          else if (currentCursorAnchor.right2 != null && CursorAnchorValid(currentCursorAnchor.right2))
            newCursorAnchor = currentCursorAnchor.right2;
        }
      }
      if (newCursorAnchor == null)
      {
        float sqrDistance = float.PositiveInfinity;
        foreach (CControllerCursorAnchor cursorAnchor in cursorAnchors)
        {
          if (CursorAnchorValid(cursorAnchor))
          {
            if (currentCursorAnchor != null && cursorAnchor == currentCursorAnchor)
              continue;

            Vector3 anchorPosition = uiCamera.WorldToScreenPoint(cursorAnchor.transform.position);
            Vector2 posDirection = new Vector2(anchorPosition.x - refMousePosition.x, anchorPosition.y - refMousePosition.y);
            if (Vector2.Angle(navDirection, posDirection) <= navDirScanAngle)
            {
              float sqrDirection = posDirection.sqrMagnitude;
              if (sqrDirection < sqrDistance)
              {
                newCursorAnchor = cursorAnchor;
                sqrDistance = sqrDirection;
              }
            }
          }
        }
      }
      currentCursorAnchor = newCursorAnchor != null ? newCursorAnchor : currentCursorAnchor;
      // With no anchor at all after navigating, the full nearest search below is forced.
      forceFindNearest = currentCursorAnchor == null;
    }

    bool anchorIsStandardAndInvalid = currentCursorAnchor != null && currentCursorAnchor.isStandard && !CursorAnchorValid(currentCursorAnchor);
    bool findNearest = anchorIsStandardAndInvalid || forceFindNearest;
    if (findNearest)
    {
      // Clearing the anchor once enough searches have run stops the cursor from being held by
      // navigation, so bubbles can be used.
      if (anchorIsStandardAndInvalid && searchNearestCount >= navNewScreenAutoSnapFrames - 1) // Unlock cursor from navigation to allow bubble manipulation
        currentCursorAnchor = null;

      float sqrDistance = float.PositiveInfinity;
      // Starting at 0 means anchors with negative priority are never chosen here.
      int minPriorityInRange = 0;

      // A higher priority always wins over distance; within equal priority the nearest wins.
      // Anchor A (priority 0, 10 px) loses to B (priority 1, 500 px).
      foreach (CControllerCursorAnchor cursorAnchor in cursorAnchors)
      {
        // If the anchor considered has greater priority then discard any anchors of lower priority
        if (cursorAnchor.priority >= minPriorityInRange && CursorAnchorValid(cursorAnchor))
        {
          // Distance here uses currentCamera, while the directional search above uses uiCamera.
          float sqrDistanceToCursor = (currentCamera.WorldToScreenPoint(cursorAnchor.transform.position) - refMousePosition).sqrMagnitude;

          if (cursorAnchor.priority > minPriorityInRange)
          {
            sqrDistance = float.PositiveInfinity;
            minPriorityInRange = cursorAnchor.priority;
          }

          if (cursorAnchor.priority >= minPriorityInRange && sqrDistanceToCursor < sqrDistance)
          {
            currentCursorAnchor = cursorAnchor;
            sqrDistance = sqrDistanceToCursor;
          }
        }
      }
      searchNearestCount++;
    }
  }
  private int searchNearestCount = 0;

  private Dictionary<(CControllerCursorAnchor, bool, bool), bool> cursorAnchorValidity = new Dictionary<(CControllerCursorAnchor, bool, bool), bool>();
  private int lastValidityCheck = -1;
  /// <summary>
  /// An anchor is valid when its object is active in the hierarchy and isValid is true. Unless
  /// anyType is set, whether it has a bonusObject must also match the bubble flag, so a default
  /// call accepts only non-bubble anchors.
  /// </summary>
  private bool CursorAnchorValid(CControllerCursorAnchor anchor, bool bubble = false, bool anyType = false)
  {
    // Validity is cached per frame for each anchor and each pair of bubble and anyType flags.
    if (lastValidityCheck != Time.frameCount)
    {
      cursorAnchorValidity.Clear();
      lastValidityCheck = Time.frameCount;
    }
    if (!cursorAnchorValidity.TryGetValue((anchor, bubble, anyType), out bool validity))
    {
      validity = anchor.gameObject.activeInHierarchy && (anyType || bubble == (anchor.bonusObject != null)) && anchor.isValid;
      cursorAnchorValidity[(anchor, bubble, anyType)] = validity;
    }
    return validity;
  }

  /// <summary>
  /// Compares each of the three components with Mathf.Approximately, whose tolerance is tiny, so
  /// only nearly identical vectors pass.
  /// </summary>
  private bool ApproximatelyEqual(Vector3 a, Vector3 b)
  {
    for (int i = 0; i < 3; i++)
    {
      if (!Mathf.Approximately(a[i], b[i]))
        return false;
    }
    return true;
  }

  /// <summary>
  /// Text buffers for the debug tuning fields. While debugTuning is on, each OnGUI pass parses them
  /// into the live fields, so for example bsMoveThreshold becomes 2.3.
  /// </summary>
  private string input1 = "2.3";
  private string input2 = "9";
  private string input3 = "26.7";
  private string input4 = "0.0232";
  private string input5 = "0.295";
  private string input6 = "60";

  /// <summary>
  /// Selects the per-set actions and the projection camera. MainGame has no scroll actions, so
  /// GetScrollAction reads zero there, and its directions are pan actions. A set not listed keeps
  /// the previous selections.
  /// </summary>
  private void UpdateCrossSetActions()
  {
    switch (currentActionSet)
    {
      case ESteamControllerActionSet.MainGame:
        currentSwipeCursorAction = ESteamControllerAnalogAction.main_cursor_swipe;
        currentJoystickCursorAction = ESteamControllerAnalogAction.main_cursor_joystick;
        currentSwipeScrollAction = ESteamControllerAnalogAction.none;
        currentJoystickScrollAction = ESteamControllerAnalogAction.none;
        currentUpAction = ESteamControllerDigitalAction.main_pan_up;
        currentDownAction = ESteamControllerDigitalAction.main_pan_down;
        currentLeftAction = ESteamControllerDigitalAction.main_pan_left;
        currentRightAction = ESteamControllerDigitalAction.main_pan_right;
        currentSelectAction = ESteamControllerDigitalAction.main_select;
        currentCamera = bubbleCamera;
        break;
      case ESteamControllerActionSet.DiseaseScreen:
        currentSwipeCursorAction = ESteamControllerAnalogAction.disease_cursor_swipe;
        currentJoystickCursorAction = ESteamControllerAnalogAction.disease_cursor_joystick;
        currentSwipeScrollAction = ESteamControllerAnalogAction.disease_scroll_swipe;
        currentJoystickScrollAction = ESteamControllerAnalogAction.disease_scroll_joystick;
        currentUpAction = ESteamControllerDigitalAction.disease_up;
        currentDownAction = ESteamControllerDigitalAction.disease_down;
        currentLeftAction = ESteamControllerDigitalAction.disease_left;
        currentRightAction = ESteamControllerDigitalAction.disease_right;
        currentSelectAction = ESteamControllerDigitalAction.disease_select;
        currentCamera = uiCamera;
        break;
      case ESteamControllerActionSet.WorldScreen:
        currentSwipeCursorAction = ESteamControllerAnalogAction.world_cursor_swipe;
        currentJoystickCursorAction = ESteamControllerAnalogAction.world_cursor_joystick;
        currentSwipeScrollAction = ESteamControllerAnalogAction.world_scroll_swipe;
        currentJoystickScrollAction = ESteamControllerAnalogAction.world_scroll_joystick;
        currentUpAction = ESteamControllerDigitalAction.world_up;
        currentDownAction = ESteamControllerDigitalAction.world_down;
        currentLeftAction = ESteamControllerDigitalAction.world_left;
        currentRightAction = ESteamControllerDigitalAction.world_right;
        currentSelectAction = ESteamControllerDigitalAction.world_select;
        currentCamera = uiCamera;
        break;
      case ESteamControllerActionSet.Menu:
        currentSwipeCursorAction = ESteamControllerAnalogAction.menu_cursor_swipe;
        currentJoystickCursorAction = ESteamControllerAnalogAction.menu_cursor_joystick;
        currentSwipeScrollAction = ESteamControllerAnalogAction.menu_scroll_swipe;
        currentJoystickScrollAction = ESteamControllerAnalogAction.menu_scroll_joystick;
        currentUpAction = ESteamControllerDigitalAction.menu_up;
        currentDownAction = ESteamControllerDigitalAction.menu_down;
        currentLeftAction = ESteamControllerDigitalAction.menu_left;
        currentRightAction = ESteamControllerDigitalAction.menu_right;
        currentSelectAction = ESteamControllerDigitalAction.menu_select;
        currentCamera = uiCamera;
        break;
    }
  }

  /// <summary>
  /// Draws the optional debug overlays; the tuning panel moves right to x = 310 when the text input
  /// log is also shown.
  /// </summary>
  private void OnGUI()
  {
    if (debugFakeCursor)
      GUI.TextArea(new Rect(50, 25, 400, Screen.height - 50), fakeCursorDebugString);

    if (debugTextInput)
      GUI.TextArea(new Rect(50, 50, 250, Screen.height - 100), textInputDebugString);

    if (debugTuning)
    {
      int xStart = debugTextInput ? 310 : 50;
      int yStart = Mathf.RoundToInt((Screen.height / 2f) - 132.5f);
      GUI.TextArea(new Rect(xStart, yStart, 200, 20), "Move Threshold"); // bsMoveThreshold
      input1 = GUI.TextField(new Rect(xStart, yStart + 20, 200, 20), input1, 25);
      GUI.TextArea(new Rect(xStart, yStart + 45, 200, 20), "Samples For Dir Avg"); // bsSamplesForDirAvg
      input2 = GUI.TextField(new Rect(xStart, yStart + 65, 200, 20), input2, 25);
      GUI.TextArea(new Rect(xStart, yStart + 90, 200, 20), "Dir Scan Angle"); // bsDirScanAngle
      input3 = GUI.TextField(new Rect(xStart, yStart + 110, 200, 20), input3, 25);
      GUI.TextArea(new Rect(xStart, yStart + 135, 200, 20), "Smoothing"); // bsSmoothing
      input4 = GUI.TextField(new Rect(xStart, yStart + 155, 200, 20), input4, 25);
      GUI.TextArea(new Rect(xStart, yStart + 180, 200, 20), "Hold Threshold"); // bsHoldThreshold
      input5 = GUI.TextField(new Rect(xStart, yStart + 200, 200, 20), input5, 25);
      GUI.TextArea(new Rect(xStart, yStart + 225, 200, 20), "Joystick Cursor Sensitivity"); // joystickCursorSensitivity
      input6 = GUI.TextField(new Rect(xStart, yStart + 245, 200, 20), input6, 25);
      if (!string.IsNullOrEmpty(input1))
        bsMoveThreshold = float.Parse(input1, NumberFormatInfo.InvariantInfo);
      if (!string.IsNullOrEmpty(input2))
        bsSamplesForDirAvg = int.Parse(input2, NumberFormatInfo.InvariantInfo);
      if (!string.IsNullOrEmpty(input3))
        bsDirScanAngle = float.Parse(input3, NumberFormatInfo.InvariantInfo);
      if (!string.IsNullOrEmpty(input4))
        bsSmoothing = float.Parse(input4, NumberFormatInfo.InvariantInfo);
      if (!string.IsNullOrEmpty(input5))
        bsHoldThreshold = float.Parse(input5, NumberFormatInfo.InvariantInfo);
      if (!string.IsNullOrEmpty(input6))
        joystickCursorSensitivity = float.Parse(input6, NumberFormatInfo.InvariantInfo);
    }

    if (debugInput && initialized)
    {
      // These queries go through the shared per-frame caches, and a true result also updates
      // controllerButtonTimeStamp.
      string debugString = "Controller Detected: " + (CheckConnectedControllers() ? "Yes" : "No") +
        " (test menu 'select' button: up[" + Convert.ToInt32(GetActionUp(ESteamControllerDigitalAction.menu_select)) +
        "] down[" + Convert.ToInt32(GetActionDown(ESteamControllerDigitalAction.menu_select)) +
        "] continuous[" + Convert.ToInt32(GetAction(ESteamControllerDigitalAction.menu_select)) + "])";

      debugString += "\nCurrent Action Set: " + currentActionSet;

      debugString += "\nActions Being Retrieved: ";
      // Lists only the actions already queried this frame, with "-" shown for inactive ones.
      foreach (KeyValuePair<ESteamControllerDigitalAction, ControllerDigitalActionData_t> action in digitalActionData)
      {
        debugString += action.Key + "[" + ((action.Value.bActive != 0) ? Convert.ToInt32(action.Value.bState).ToString() : "-") + "] ";
      }
      foreach (KeyValuePair<ESteamControllerAnalogAction, ControllerAnalogActionData_t> action in analogActionData)
      {
        debugString += action.Key + "[" + ((action.Value.bActive != 0) ? action.Value.x + "," + action.Value.y : "-") + "] ";
      }
      float boxHeight = 128f;
      float boxMargin = 51f;
      GUI.TextArea(new Rect(boxMargin, Screen.height - boxMargin - boxHeight, Screen.width - (boxMargin * 2), boxHeight), debugString);
    }
  }

  public void Terminate()
  {
    SteamController.Shutdown();
  }

  private bool controllerCursorLocked;
  /// <summary>
  /// Static, so it is computed once from the screen size at type initialization and doesn't follow
  /// later resolution changes.
  /// </summary>
  private static Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
  /// <summary>
  /// refMousePosition is the cursor's target; smoothedRefMousePosition is where the cursor is
  /// actually shown.
  /// </summary>
  private Vector3 refMousePosition = screenCenter;
  private Vector3 smoothedRefMousePosition = screenCenter;
  private Vector3 smoothingVelocity = Vector3.zero;
  private Vector3 previousRealMousePosition = Vector3.zero;
  /// <summary>
  /// Time.time of the latest swipe or stick movement, nav press and mouse motion; comparing these
  /// decides which input source controls the cursor.
  /// </summary>
  private float controllerCursorTimeStamp = 0f;
  private float controllerNavTimeStamp = 0f;
  private float mouseTimeStamp = 0f;
  private string textInputDebugString = "-- Text Input Debug --\n\n";
  private Action<string> textInputCallback;
  private uint textInputCharacterLimit;
  private Vector2 combinedNavDirection = Vector2.zero;
  private Vector2 combinedNavHoldDirection = Vector2.zero;

  [Serializable]
  public struct ActionSetScreenAssignment
  {
    /// <summary>
    /// Pairs one action set with the screens that use it; read by UpdateActionSet.
    /// </summary>
    public ESteamControllerActionSet actionSet;
    public IGameScreen[] screens;
  }
}
