/*
 * Exposes the player, enemy, boat, jump attack, stage and formation config sections to a debug
 * option panel, and restarting kills the living player.
 */
using System;
using BoatNS;
using UnityEngine;
[Serializable]
public class PlaySceneOptionConfig:DemoOption<PlaySceneOptionConfig>.ConfigBase
{
	[Header("[[-玩家相关配置-]]")]
	public Config.BoatIndepConfig player;
	[Header("[[-敌人相关配置-]]")]
	public Config.BoatIndepConfig enemy;
	[Header("[[-船通用配置-]]")]
	public Config.BoatConfig boat;
	[Header("[[-跳跃攻击相关配置-]]")]
	public Config.JumpAtkConfig jumpAtk;
	[Header("[[-玩法相关配置-]]")]
	public Config.StageConfig stage;
	[Header("[[-队形相关配置-]]")]
	public Config.PoseConfig pose;
}

public class PlaySceneOption:DemoOption<PlaySceneOptionConfig>
{
	protected override void Init(){
		// gConfig and c are set to the same object before base.Init runs.
		gConfig=c=new PlaySceneOptionConfig{
			player= Config.Player,
			enemy= Config.Enemy,
			boat=Config.Boat,
			jumpAtk=Config.JumpAtk,
			stage= Config.Stage,
			pose=Config.Pose,
		};
		base.Init();
	}
	protected override void Restart(PlaySceneOptionConfig c){
		// Needs Stage.Instance to exist; an already dead player is left alone.
		if(Stage.Instance.player.fsmState!= FSM.State.Dead)
		{
			Stage.Instance.player.Dead();
		}
	}
}
