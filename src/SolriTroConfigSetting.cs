/*
 * Holds the SDK's per-project settings as a Unity ScriptableObject asset, grouped into service,
 * logging, social login, push, in-app purchase and Apple build sections. Nearly every property is
 * a plain accessor over a serialized private field, so values set in the inspector or by editor
 * code persist when the asset is saved. IAPPubKey is the exception: it reads and writes one of two
 * stored keys depending on the selected Store. Instance loads the asset from Resources on first
 * access and caches it for all callers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The field initializers below are the defaults a newly created asset gets, and also the values
/// Instance hands out when no asset can be loaded.
/// </summary>
public class SolriTroConfigSetting : ScriptableObject {

    //--------------------------------
    // 서비스 구분값
    //--------------------------------
    [SerializeField] private int isUse = 0;
    /// <summary>
    /// An int rather than a bool, and the setter stores any value without checking it.
    /// </summary>
    public int IsUse
    {
        get { return isUse; }
        set
        {
            isUse = value;
        }
    }

    [SerializeField] private string zone = string.Empty;
    public string Zone
    {
        get { return zone; }
        set
        {
            zone = value;
        }
    }

    [SerializeField] private string gameTitle = string.Empty;
    public string GameTitle
    {
        get { return gameTitle; }
        set
        {
            gameTitle = value;
        }
    }

    [SerializeField] private string gameCode = string.Empty;
    public string GameCode
    {
        get { return gameCode; }
        set
        {
            gameCode = value;
        }
    }

    [SerializeField] private string market = string.Empty;
    public string Market
    {
        get { return market; }
        set
        {
            market = value;
        }
    }

    //--------------------------------
    // Log
    //--------------------------------
    [SerializeField] private bool useLog = false;
    public bool UseLog
    {
        get { return useLog; }
        set
        {
            useLog = value;
        }
    }

    /// <summary>
    /// Defaults to 15; the setter accepts any int, including zero or negative values, without
    /// checking.
    /// </summary>
    [SerializeField] private int httpTimeOutSec = 15;
    public int HttpTimeOutSec
    {
        get { return httpTimeOutSec; }
        set
        {
            httpTimeOutSec = value;
        }
    }

    /// <summary>
    /// Defaults to 50; no lower or upper bound is enforced here.
    /// </summary>
    [SerializeField] private int maxGameLogDataCount = 50;
    public int MaxGameLogDataCount
    {
        get { return maxGameLogDataCount; }
        set
        {
            maxGameLogDataCount = value;
        }
    }

    /// <summary>
    /// Defaults to 1; like the other numbers, the setter stores whatever it is given.
    /// </summary>
    [SerializeField] private int sendGameLogDataIntervalMin = 1;
    public int SendGameLogDataIntervalMin
    {
        get { return sendGameLogDataIntervalMin; }
        set
        {
            sendGameLogDataIntervalMin = value;
        }
    }

    [SerializeField] private bool useFacebookLoginViewInApp = false;
    public bool UseFacebookLoginViewInApp {
        get { return useFacebookLoginViewInApp; }
        set {
            useFacebookLoginViewInApp = value;
        }
    }

    [SerializeField] private string logServer_Dev = string.Empty;
    /// <summary>
    /// One log server address is stored for each of Dev, Test and Real; this class never chooses
    /// between them, so the consumer must read the matching property.
    /// </summary>
    public string LogServerAddress_Dev
    {
        get { return logServer_Dev; }
        set
        {
            logServer_Dev = value;
        }
    }

    [SerializeField] private string logServer_Test = string.Empty;
    public string LogServerAddress_Test
    {
        get { return logServer_Test; }
        set
        {
            logServer_Test = value;
        }
    }

    [SerializeField] private string logServer_Real = string.Empty;
    public string LogServerAddress_Real
    {
        get { return logServer_Real; }
        set
        {
            logServer_Real = value;
        }
    }

    //--------------------------------
    // Facebook
    //--------------------------------
    [SerializeField] private bool facebook = false;
    public bool Facebook {
        get {
            return facebook;
        }
        set {
            // The equality guard only skips assigning a value that is already set, so this behaves
            // like a plain setter.
            if (facebook != value) {
                facebook = value;
            }
        }
    }

    [SerializeField] private string facebookAppID = string.Empty;
    public string FacebookAppID {
        get {
            return facebookAppID;
        }
        set {
            facebookAppID = value;
        }
    }


    //--------------------------------
    // GooglePlus
    //--------------------------------
    [SerializeField] private bool googlePlus = false;
    public bool GooglePlus {
            get {
                return googlePlus;
            }
            set {
                googlePlus = value;
            }
        }
        
    [SerializeField] private string googlePlusClientID = string.Empty;
    public string GooglePlusClientID {
            get {
                return googlePlusClientID;
            }
            set {
                googlePlusClientID = value;
            }
        }

    [SerializeField] private string gmsAppID = string.Empty;
    public string GmsAppID {
        get {
            return gmsAppID;
        }
        set {
            gmsAppID = value;
        }
    }

    //--------------------------------
    // Push
    //--------------------------------
    [SerializeField]
    private string sdkPath = string.Empty;
    public string SdkPath {
        get {
            return sdkPath;
        }
        set {
            sdkPath = value;
        }
    }

    [SerializeField] private string senderID = string.Empty;
    public string SenderID {
        get {
            return senderID;
        }
        set {
            senderID = value;
        }
    }

    [SerializeField] private string mainActivity = "com.quavovo.SolriTroUnityPlayerActivity";
    public string MainActivity
    {
        get { return mainActivity; }
        set
        {
            mainActivity = value;
        }
    }

    [SerializeField] private bool customPush = false;
    public bool CustomPush
    {
        get { return customPush; }
        set
        {
            customPush = value;
        }
    }

    //--------------------------------
    // SolriTroIAP
    //--------------------------------
    [SerializeField] private bool useIAP = false;
    public bool UseIAP {
        get {
            return useIAP;
        }
        set {
            useIAP = value;
        }
    }

    /// <summary>
    /// Unity saves this under the field name IAPStore, so renaming the field would drop the value
    /// stored in existing assets.
    /// </summary>
    [SerializeField] private SolriTroIAP.StoreType IAPStore;
    public SolriTroIAP.StoreType Store {
        get {
            return IAPStore;
        }
        set {
            IAPStore = value;
        }
    }

    /// <summary>
    /// Both keys stay serialized side by side, so switching Store does not erase the other store's
    /// key.
    /// </summary>
    [SerializeField]
    private string IAPKeyForGoogle = string.Empty;
    [SerializeField]
    private string IAPKeyForCafeBazaar = string.Empty;

    /// <summary>
    /// The Store setting decides which key is used. With Store set to GooglePlay, assigning
    /// IAPPubKey writes IAPKeyForGoogle and reading returns it; switch Store to CafeBazaar and the
    /// same property returns the CafeBazaar key instead. For any other store, the getter returns an
    /// empty string and the setter drops the value.
    /// </summary>
    public string IAPPubKey {
        get {
            if(Store == SolriTroIAP.StoreType.GooglePlay){
                return IAPKeyForGoogle;
            }else if(Store == SolriTroIAP.StoreType.CafeBazaar){
                return IAPKeyForCafeBazaar;
            }
            return string.Empty;
        }
        set {
            if(Store == SolriTroIAP.StoreType.GooglePlay){
                IAPKeyForGoogle = value;
            }else if(Store == SolriTroIAP.StoreType.CafeBazaar){
                IAPKeyForCafeBazaar = value;
            }
        }
    }

    [SerializeField]
    private string pushServiceName = "com.quavovo.sample.GCMCustomIntentService";
    public string PushServiceName
    {
        get { return pushServiceName; }
        set
        {
            pushServiceName = value;
        }
    }

    //--------------------------------
    // Apple
    //--------------------------------
    [SerializeField] private bool pushNotify = false;
    public bool PushNotify {
        get {
            return pushNotify;
        }
        set {
            pushNotify = value;
        }
    }

    public enum ProvisioningType {
        development,
        appstore,
        adhoc,
        inhouse,
    }

    [SerializeField]
    private ProvisioningType currentProvisioning;
    public ProvisioningType Provisioning {
        get {
            return currentProvisioning;
        }
        set {
            currentProvisioning = value;
        }
    }


    // ATS 화이트리스트
    [SerializeField] private bool useATSWhiteList = false;
    public bool UseATSWhiteList{
        get{
            return useATSWhiteList;
        }
        set{
            useATSWhiteList = value;
        }
    }    

    /// <summary>
    /// Unity serializes this because it is public, even without SerializeField; callers get the
    /// live list, so edits change the stored contents directly.
    /// </summary>
    public List<string> ATSWhiteList = new List<string>();    

    // BITCODE
    [SerializeField] private bool enableBitCode = false;
    public bool EnableBitCode {
        get {
            return enableBitCode;
        }
        set {
            enableBitCode = value;
        }
    }    

    //--------------------------------
    // Instance (lazy loading)
    //--------------------------------
    private static SolriTroConfigSetting instance;

    /// <summary>
    /// On first access this loads an asset named SDKConfiguration from any Resources folder. The as
    /// cast gives null if the asset is missing or is another type, and then a fresh in-memory
    /// instance with the default field values is used. That fallback is never written to disk, so
    /// changes to it are lost when the session ends.
    /// </summary>
    public static SolriTroConfigSetting Instance
    {
        get
        {
            // Unity's overloaded equality also treats a destroyed object as null, so a destroyed
            // cached instance is reloaded on the next access.
            if (instance == null)
            {
                instance = Resources.Load("SDKConfiguration") as SolriTroConfigSetting;

                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<SolriTroConfigSetting>();
                }
            }       
      
            return instance;
        }
    }
}
