/// <summary>
/// Defines the integer codes that EventManager uses as keys to route events to their handlers.
/// Negative values cover engine and UI events such as input, focus, scene loading, animation ends,
/// drag and drop and UI recycling. Values from 20 to 85 cover game events for production, unlocks,
/// level-ups, the store, quests, sea trips, shelves and hiring. Values from 10100 up cover
/// additions to and removals from the exploration map.
/// </summary>
public class EventCode
{
    public const int EVENT_TEST_TEST = 0;
    public const int EVENT_GET_SERVER_LIST = -40;
    public const int EVENT_CHEAT_OPEN = -98;
    public const int EVENT_CHEAT_CMD = -99;
    public const int EVENT_MOUSE_TOUCH = -100;
    public const int EVENT_INVOKE_RESULT = -101;
    public const int EVENT_FOCUS_CHANGE = -102;

    public const int EVENT_SCENE_LOADED = -120;
    public const int EVENT_ANI_PLAYEEND = -121;//UI动画播放结束
    public const int EVENT_VoidDelegate_Call = -122;//回掉
    public const int EVENT_UITweenOnFinish = -123;//UITween播放结束
    /// <summary>
    /// The drag and drop codes step by 10 rather than 1. The dispatcher only needs every value in
    /// this class to stay distinct, because two names that share a value would reach each other's
    /// handlers.
    /// </summary>
    public const int EVENT_DRAG_START = -220;
    public const int EVENT_DRAG_END = -230;

    public const int EVENT_UI_DRAGDROP_START = -240;
    public const int EVENT_UI_DRAGDROP_RELEASE = -250;

    public const int EVENT_UI_OUT_SCREEN = -400;
    public const int EVENT_UIFACTORY_ON_RECYCLE = -10000;

    public const int EVENT_REFRESH_AWAIT_UI = 20; //生产队列变动

    public const int EVENT_PRODUCING_PAUSE = 28;
    public const int EVENT_PRODUCING_CONTINUE = 29;
    public const int EVENT_REQUEST_PRODUCING = 31;
    public const int EVENT_START_PRODUCING = 32;
    public const int EVENT_FINISH_PRODUCING = 33;

    public const int EVENT_UNLOCK_FORMULA = 40;
    public const int EVENT_UNLOCK_NEW_BUYER = 41;
    public const int EVENT_SOLD_GOOD_FINISH = 42;

    public const int EVENT_BUYER_LEVEL_UP = 50;
    public const int EVENT_ROLE_LEVEL_UP = 51;
    public const int EVENT_ROLE_ACHIEVEMENT_UP = 52;
    public const int EVENT_ROLE_EXPLORE_UP = 53;
    public const int EVENT_BUILDING_LEVEL_UP = 54;

    public const int EVENT_STORE_CHANGED = 60;

    public const int EVENT_TOUCH_BUILDING_NOTIFY = 70;
    public const int EVENT_QUEST_UNLOCK = 71;
    public const int EVENT_QUEST_COMMITED_OK = 72;
    public const int EVENT_UPGRADE_BUILD_FINISH = 73;

    public const int EVENT_PIRATER_START_GOTOSEA = 80;
    public const int EVENT_PIRATER_GET_REWARD = 81;
    public const int EVENT_PIRATER_STOP_SEA = 82;
    public const int EVENT_PIRATER_RETURN = 83;

    public const int EVENT_SHELVES_CHANGED = 84;
    public const int EVENT_HIRE_HERO_CHANGED = 85;

    /// <summary>
    /// These come in ADD and DEL pairs on consecutive numbers, one pair for each kind of map
    /// object.
    /// </summary>
    public const int ADD_EXPLORE = 10100; //探索时3D中刷新
    public const int ADD_SEA_EVENT = 10101;//海上事件
    public const int DEL_SEA_EVENT = 10102;//海上事件
    public const int ADD_CLOUD_EVENT = 10103; //云事件
    public const int DEL_CLOUD_EVENT = 10104; //云事件
    public const int ADD_LINE_POINT = 10105; //航道节点
    public const int DEL_LINE_POINT = 10106; //航道节点
}
