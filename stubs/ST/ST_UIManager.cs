// Stand-in for the studio framework's UI: menus as game objects under it; says what it opens.
using System.Collections;
using System.Linq;
using UnityEngine;

public class ST_UIManager : MonoBehaviour
{
	private const string MENU_NAME_PURCHASE_DIALOG = "PurchaseDialog";

	public T GetMenu<T>(string iName, bool iIsCreate) where T : STEZ_Menu
	{
		T aMenu = GetComponentsInChildren<T>().FirstOrDefault(m => m.name == iName);
		if (aMenu == null && iIsCreate)
		{
			aMenu = Create<T>(iName, transform);
			aMenu.gameObject.SetActive(false);
		}
		return aMenu;
	}

	public void BootMenu(string iName)
	{
		BootMenu(iName, null);
	}

	// iOwner gets OnDismiss when the user closes the menu.
	public void BootMenu(string iName, GameObject iOwner)
	{
		STEZ_Menu aMenu = GetMenu<STEZ_Menu>(iName, true);
		aMenu.mOwner = iOwner;
		aMenu.gameObject.SetActive(true);
		Debug.Log("UI: open " + iName);
	}

	public IEnumerator TerminateAndWaitMenu(string iName)
	{
		STEZ_Menu aMenu = GetMenu<STEZ_Menu>(iName, false);
		if (aMenu != null && aMenu.gameObject.activeSelf)
		{
			aMenu.gameObject.SetActive(false);
			Debug.Log("UI: close " + iName);
		}
		yield break;
	}

	public void DestroyUnusedMenus()
	{
		foreach (STEZ_Menu aMenu in GetComponentsInChildren<STEZ_Menu>().Where(m => !m.gameObject.activeSelf))
		{
			Destroy(aMenu.gameObject);
		}
	}

	public void BootPurchaseDialog(GameObject iOwner, string iMessage)
	{
		BootMenu(MENU_NAME_PURCHASE_DIALOG, iOwner);
		Debug.Log("UI: " + MENU_NAME_PURCHASE_DIALOG + " says \"" + iMessage + "\"");
	}

	public bool IsBootPurchaseDialog()
	{
		STEZ_Menu aMenu = GetMenu<STEZ_Menu>(MENU_NAME_PURCHASE_DIALOG, false);
		return aMenu != null && aMenu.gameObject.activeSelf;
	}

	public void UpdateStatusAll()
	{
	}

	public T Create<T>(string iName, Transform iParent) where T : Component
	{
		GameObject aObject = new GameObject(iName);
		aObject.transform.parent = iParent;
		Debug.Log("UI: create " + iName);
		return aObject.AddComponent<T>();
	}
}
