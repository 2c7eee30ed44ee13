/*
 * Popup whose close button sends "Close" on the store click signal before the base close runs.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;

public class SpecialOfferControl : CocoGenericPopupBase
{
	[Inject]
	public StoreClickSignal storeClickSignal {
		get;
		set;
	}

	protected override void CloseBtnClick ()
	{
		storeClickSignal.Dispatch("Close");
		base.CloseBtnClick ();
	}
}
