using UnityEngine;

/// <summary>
/// Values follow declaration order from zero, so inserting a member shifts every later one.
/// </summary>
public enum ACTORBEHAVIOR
{
    NONE,
    WALK,
    TALK,
    TURN,
    PLAY,
    WAIT,
    SETUP,
    DROP
}

public enum CHECKING_TYPE 
{ 
    NONE = 0,     // 普通判定
    MOVE = 1,     // 移動址判定
    MEET = 2,     // 碰撞物件判定
    HIT = 3,      // 对方被打到判定
    DEAD = 4,     // 对方死亡判定
    SKILL_READY = 5,     // 技能発動寸前の判定
    SKILL_USED = 6,     // 技能発動判定
    SUMMON_READY = 7,     // 召喚発動寸前の判定
    SUMMON_USED = 8,     // 召喚発動判定
    PICK_ITEM = 9,     // アイテム取得判定
    USE_ITEM = 10,    // アイテム使用判定
    MP_UPGRADE = 11     // MPアップ判定
};
