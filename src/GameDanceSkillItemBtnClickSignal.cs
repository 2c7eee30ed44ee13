using UnityEngine;
using strange.extensions.signal.impl;
using Game;


/// <summary>
/// 监听舞蹈选择技能Item按钮
/// </summary>
public class GameDanceSkillItemBtnClickSignal : Signal<GameDanceSkillListItemButton,GameDanceSelectSkillItemButton>
{

}
