/*
 * Holds a connectivity check and a launcher for the Nemesis app. The coroutine requests a web page
 * and treats any downloaded bytes as a working connection. It stores that result and then either
 * opens the app or shows an error popup. Both public methods call Nemesis.startNemesisApp
 * directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NemesisOpen : MonoBehaviour
{
   public Popup errorPopup;
   private bool hasInternetConnection;
   private string nemesisPackageName = "com.nemesis.nemesis";

   IEnumerator CheckForNet_Coroutine()
   {
      WWW www = new WWW("http://www.google.com");
      yield return www;
      // tempResult starts false, so any case not matched below leads to the error popup.
      bool tempResult = false;

      if(www.isDone)
      {
         Debug.Log("Ding Ding, Internet check complete.");
         if(www.bytesDownloaded > 0){
            Debug.Log("You downloaded something, so you have net.");
            tempResult = true;
         } else if(www.bytesDownloaded == 0){
            Debug.Log("Nothing downloaded. You have no network access..");
            tempResult = false;
         }
      }

      hasInternetConnection = tempResult;

      if(hasInternetConnection)
      {
         TryToOpenNemesis();
      }
      else
      {
         errorPopup.OpenPopup_Text("Sorry this function requires network connection, please try to turn on mobile data or connect to wifi and try again.");
      }
   }

   public void CheckForNet()
   {
      Nemesis.startNemesisApp();
   }

   public void TryToOpenNemesis()
   {
      Nemesis.startNemesisApp();
   }
}
