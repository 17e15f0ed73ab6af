/*
 * Fills a shop row's price and gain labels. For toolbox rows, it compares the price with
 * PlayerData.Diamonds to choose which of the button's two persistent click listeners runs, and
 * tints the price red when the toolbox is unaffordable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemsScript : MonoBehaviour {

	public Text txtPrice;
	public Text txtGain;

	public void PopulateBatteryPack(float price, int gain){
		txtPrice.text = price.ToString () + "$";
		txtGain.text = gain.ToString ();
	}

	public void PopulateToolbox(int price, int gain){
		txtPrice.text = price.ToString ();

		// Expects the Button two parents above the price text, with persistent listeners at
		// indices 0 and 1.
		Button btn = txtPrice.transform.parent.parent.GetComponent<Button> ();

		if (price > (long)PlayerData.Diamonds) {
			btn.onClick.SetPersistentListenerState (0, UnityEngine.Events.UnityEventCallState.Off);
			btn.onClick.SetPersistentListenerState (1, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
			txtPrice.color = Color.red;
		} else {
			btn.onClick.SetPersistentListenerState (0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
			btn.onClick.SetPersistentListenerState (1, UnityEngine.Events.UnityEventCallState.Off);
			txtPrice.color = Color.white;
		}

		txtGain.text = gain.ToString ();
	}

}
