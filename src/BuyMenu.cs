/*
 * Builds and removes a buy menu made of cloned prefabs. ShowMenu instantiates a background, seven
 * buy buttons, an OK button and a header text, keeps each clone in a private field, then sets the
 * shared ActivitiesStack state to BUY_MENU. HideMenu destroys those stored clones, so it has work
 * to do only after ShowMenu has run.
 */
using UnityEngine;

public class BuyMenu : MonoBehaviour {
    public GameObject menuBgObject;
    public GameObject btnBuy10Object;
    public GameObject btnBuy50Object;
    public GameObject btnBuy200Object;
    public GameObject btnBuy800Object;
    public GameObject btnBuy4000Object;
    public GameObject btnBuy16000Object;
    public GameObject btnBuy100000Object;
    public GameObject btnOkObject;
    public GameObject headerTextObject;
    
    /// <summary>
    /// Clones made by ShowMenu; HideMenu destroys them through these references.
    /// </summary>
    GameObject menuBg;
    GameObject btnBuy10;
    GameObject btnBuy50;
    GameObject btnBuy200;
    GameObject btnBuy800;
    GameObject btnBuy4000;
    GameObject btnBuy16000;
    GameObject btnBuy100000;
    GameObject btnOk;
    GameObject headerText;
				
	public void ShowMenu() 
	{
        Vector3 pos = new Vector3();
        // Every clone spawns at (-5000, 0, 0) with this object's rotation.
        pos.x = -5000;
        menuBg = (GameObject)Instantiate(menuBgObject, pos, transform.rotation);
        btnBuy10 = (GameObject)Instantiate(btnBuy10Object, pos, transform.rotation);
        btnBuy50 = (GameObject)Instantiate(btnBuy50Object, pos, transform.rotation);
        btnBuy200 = (GameObject)Instantiate(btnBuy200Object, pos, transform.rotation);
        btnBuy800 = (GameObject)Instantiate(btnBuy800Object, pos, transform.rotation);
        btnBuy4000 = (GameObject)Instantiate(btnBuy4000Object, pos, transform.rotation);
        btnBuy16000 = (GameObject)Instantiate(btnBuy16000Object, pos, transform.rotation);
        btnBuy100000 = (GameObject)Instantiate(btnBuy100000Object, pos, transform.rotation);
        btnOk = (GameObject)Instantiate(btnOkObject, pos, transform.rotation);
        headerText = (GameObject)Instantiate(headerTextObject, pos, transform.rotation);

        ActivitiesStack actstack = ActivitiesStack.Instance;
        actstack.SetState(ActivitiesStack.ActivityState.BUY_MENU);
	}

    public void HideMenu()
    {
        // The background alone guards the whole block because ShowMenu sets all ten fields
        // together; Unity's null check also treats an already destroyed object as null.
        if (menuBg != null)
        {
            Destroy(menuBg);
            Destroy(btnBuy10);
            Destroy(btnBuy50);
            Destroy(btnBuy200);
            Destroy(btnBuy800);
            Destroy(btnBuy4000);
            Destroy(btnBuy16000);
            Destroy(btnBuy100000);
            Destroy(btnOk);
            Destroy(headerText);
        }
    }
}
