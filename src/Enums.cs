/*
 * Declares the named values the game passes between its parts: tutorial kinds and the flags that
 * advance tutorial steps, event actions and categories, button click styles and button actions,
 * page kinds, sound effects and interface languages.
 */
using UnityEngine;

/// <summary>
/// Tutorial indexes its tutProps array with a value minus one, so None must stay first: Main (1)
/// reads element 0 and TwoColors (2) reads element 1.
/// </summary>
public enum TutorialType
{
    None,
    Main,
    TwoColors,
}

/// <summary>
/// Tutorial makes one false entry per member, and each tutorial step names the member whose setting
/// ends it.
/// </summary>
public enum TutorialFlagType
{
    Clicked,
    PushedStart,
    PushedPlus,
    PushedReset,
    PushedAccept,
    PushedChangePart,
    Win,
    Swipe,
}

public enum EventAction
{
    LevelPassed,
    GamesCount,
    Leaderboard,
    LikeFromMenu,
    LikeFromGame,
    Support,
    ShareWin,
    ShareResult,
    LevelLose,
    Country,
    YES,
    NO,
    DONT_ASK,
    Rate,
    RateFromPopUp,
    DontRateFromPopUp,
    Info,
    ContactUs,
}

public enum EventCategory
{
    Game,
    Button,
    Menu,
    Info,
}

public enum ButtonClickType{
    PopDown,
    Glow,
    Other,
    Text,
    ColorButton,
}

public enum ButtonActionType
{
    SelectLevel,
    GoToMap,
    GoToMainMenu,
    Red_plus,
    Green_plus,
    Blue_plus,
    StartLevel,
    ChangePart,
    ResetCurrentColor,
    Accept,
    NextLevel,
    Restart,
    Share,
    Settings,
    Leaderboard,
    Rate,
    NextWorld,
    PrevWorld,
    ClearPrefs,
    ClosePopUp,
    OpenInfoPage,
    RatePopUp,
    UnlockAll,
    Music,
    SoundFX,
    Credits,
    ContactUs,
    DontRate,
    ShareWin,
    NameApply,
    ForceClosePopup,
    OpenKeyboard,
    ClearBase,
    TestInter,
    TestVideo,
    HelpOn,
    ChangeLanguage,
    ShareScreenshot,
    ChooseLevelOnMap,
    OpenLeaderBoard,
    IHave18,
    IDontHave18,
    DontAsk,
}

public enum PageType{
    Info,
    NeedMoreStars,
    RateGame,
    Settings,
    Credits,
    Leaderboard,
    GoToLeaderboard,
}

public enum SoundType
{
    SimpleClick,
    Drop,
    PopUp,
    Star,
    Percent,
    Win,
    Lose,
    SelectLevel,
    ResetColor,
    Accept,
    ClickClose,
    ClickNavigation,
    Start,
}

public enum LangCode
{
    EN,
    RU,
}
