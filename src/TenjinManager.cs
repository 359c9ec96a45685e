using UnityEngine;

/// <summary>
/// Only one instance survives across scene loads, and later copies destroy themselves in Awake.
/// </summary>
public class TenjinManager : SingletonMonoBehaviour<TenjinManager> 
{
      /// <summary>
      /// Awake
      /// </summary>
      private void Awake()
      {
        if (this != SingletonMonoBehaviour<TenjinManager>.Instance)
        {
          Destroy(gameObject);
          return;
        }

        DontDestroyOnLoad(gameObject);

      }

       /// <summary>
       /// Start
       /// </summary>
       void Start () {
      
         BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");

          instance.Connect();
    }
    
    /// <summary>
    /// アプリ起動中の起動回数をアナリティクスServerに送信する
    /// </summary>
    /// <param name="pauseStatus"></param>
    private void OnApplicationPause(bool pauseStatus) 
    {
      // Connect is sent again only on resume, when pauseStatus is false; going into pause sends
      // nothing.
      if(pauseStatus)
      {
        return;
      }

      BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");

      instance.Connect();


        
    }
    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update () {
        
    }
}
