/*
 * Creates the GameRecordManage object from a prefab under this module and binds it by type.
 * CleanObjects unbinds it before destroying its GameObject.
 */
using UnityEngine;
using ZenmeNia;

public class GameVideoModule: CocoModuleBase
{
	private Game.GameRecordManage m_RecordManager;
	public GameVideoModule ()
	{

	}

	protected override void InitObjects()
	{
		base.InitObjects();
		m_RecordManager = ZenmeNia.CocoLoad.InstantiateOrCreate<Game.GameRecordManage>("ModulObject/recordViedoModule",transform,ZenmeNia.CocoLoad.TransStayOption.Non);
		BindValue<Game.GameRecordManage>(m_RecordManager);
	}

	protected override void CleanObjects()
	{
		Unbind<Game.GameRecordManage>();
		Destroy(m_RecordManager.gameObject);
		m_RecordManager = null;
		base.CleanObjects();
	}
}
