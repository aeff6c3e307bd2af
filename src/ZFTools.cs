/*
 * Static helpers for a Unity client that keep session values, settings and one-time tip flags in
 * PlayerPrefs, check user input, query UI raycasts and layout, read and write logo and texture
 * files, and fetch the public IP address from remote pages. Most stored values come as set/get
 * pairs over one PlayerPrefs key, so a getter returns the type's default (0 or an empty string)
 * until its setter has run. The customer ID key is shared: GetCurSelectClientDataJsonStr and
 * SetFavrioutState read it, so SetCusotmerID must run after login and before them. SetDeviceID
 * must run before GetDeviceID returns a value, and CheckLogo prunes the folders that PathWay
 * creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ZFTools {

	/// <summary>
	/// Held only in memory, not in PlayerPrefs; it starts true, so IsVip is false until
	/// SetYZAppMemberShipState stores false.
	/// </summary>
	public static bool IsMemberShipOn = true;

	public static bool IsProductModerTester=false;

	public static bool GetCompanyLogoSuccess = false;

	/// <summary>
	/// Set by SetCutomerIdentity; it holds the enum's zero value until that method runs.
	/// </summary>
	public static CustomerIdentity PersonIdentity;

    /// <summary>
    /// Accepts exactly 11 digits whose first digit is 1 to 9, so "13800000000" matches while a
    /// leading 0, a 10-digit string or any separator fails.
    /// </summary>
    public static bool ValidateionPhone(string str_telephone)//验证手机号
    {
        Regex reg= new Regex(@"^[123456789]\d{10}$");
        return reg.IsMatch(str_telephone);
       
    }

    /*
     * 用户身份
     */
    public static void SetCutomerIdentity(int? value)
    {
        // A null value is stored as the enum member whose underlying value is 0.
        PersonIdentity = (CustomerIdentity)(value ?? 0);
    }

    #region 当使用者选择墙壁时弹出的提示状态
    /// <summary>
    /// The key is created as 1 on the first call, whatever status is passed. After that only status
    /// 0 is written, so a flag turned off stays 0 and cannot be set back to 1 here.
    /// </summary>
    public static void setShowWallSelectAlertStringStatus(int status)
    {
        if (PlayerPrefs.HasKey("WallSelectAlertString") && status == 0)
        {
            PlayerPrefs.SetInt("WallSelectAlertString", status);
        }
        else if (!PlayerPrefs.HasKey("WallSelectAlertString"))
        {
            PlayerPrefs.SetInt("WallSelectAlertString", 1);//1 代表显示提示
        }
    }
    public static int getShowWallSelectAlertStringStatus()
    {
        // Returns 0 when the key was never written, the same as the turned-off value.
        return PlayerPrefs.GetInt("WallSelectAlertString");
    }
    #endregion

    #region 移动客户端的指导信息提示

    /// <summary>
    /// Same write rules as the wall-select flag: the first call stores 1, and later calls can only
    /// store 0.
    /// </summary>
    public static void setMobileGuidStringStatus(int status)
    {
        if (PlayerPrefs.HasKey("MobileGuidString") && status == 0)
        {
            PlayerPrefs.SetInt("MobileGuidString", status);
        }
        else if (!PlayerPrefs.HasKey("MobileGuidString"))
        {
            PlayerPrefs.SetInt("MobileGuidString", 1);//1 代表显示提示
        }
    }
    public static int getMobileGuidStringStatus()
    {
        return PlayerPrefs.GetInt("MobileGuidString");
    }

    /// <summary>
    /// A staged flag: it is only created by a call with status 1, and once it exists any other
    /// status up to 3 is stored. Calls 1 then 2 then 3 leave 3; a status of 1 on an existing key,
    /// or a first call with 2, writes nothing, and a value above 3 is never written.
    /// </summary>
    public static void setMobileFasSetAnchorTipStringStatus(int status)
    {
        if ((!PlayerPrefs.HasKey("MobileFasSetAnchorTipString")) && status == 1)
        {
            PlayerPrefs.SetInt("MobileFasSetAnchorTipString", 1);
        }
        else if ((status != 1) && PlayerPrefs.HasKey("MobileFasSetAnchorTipString") && status <= 3)
        {
            PlayerPrefs.SetInt("MobileFasSetAnchorTipString", status);
        }
    }
    public static int getMobileFasSetAnchorTipStringStatus()
    {
        return PlayerPrefs.GetInt("MobileFasSetAnchorTipString");
    }

    /// <summary>
    /// Uses the same staged rules as the anchor-tip flag: created only at 1, later moved to any
    /// other status up to 3.
    /// </summary>
    public static void setMobileFasGuidStringStatus(int status)
    {
        if ((!PlayerPrefs.HasKey("MobileFasGuidString")) && status == 1)
        {
            PlayerPrefs.SetInt("MobileFasGuidString", 1);
        }
        else if ((status != 1) && PlayerPrefs.HasKey("MobileFasGuidString") && status <= 3)
        {
            PlayerPrefs.SetInt("MobileFasGuidString", status);
        }
    }
    public static int getMobileFasGuidStringStatus()
    {
        return PlayerPrefs.GetInt("MobileFasGuidString");
    }


    /// <summary>
    /// Same write rules as the other show-tip flags: the first call stores 1, and later calls can
    /// only store 0.
    /// </summary>
    public static void setMobileMatStringStatus(int status)
    {
        if (PlayerPrefs.HasKey("MobileMatString") && status == 0)
        {
            PlayerPrefs.SetInt("MobileMatString", status);
        }
        else if (!PlayerPrefs.HasKey("MobileMatString"))
        {
            PlayerPrefs.SetInt("MobileMatString", 1);//1 代表显示提示
        }
    }
    public static int getMobileMatStringStatus()
    {

        return PlayerPrefs.GetInt("MobileMatString");
    }
    #endregion

    public static void setCADEmailAddress(string email)
    {
        PlayerPrefs.SetString("CADEmailAddress", email);
    }

    public static string getCADEmailAddress()
    {
        return PlayerPrefs.GetString("CADEmailAddress");
    }

    /// <summary>
    /// Staged flag with the same rules: only status 1 can create it, and afterwards values other
    /// than 1, up to 3, overwrite it.
    /// </summary>
    public static void setMobileAnchorFirstResetStatus(int status)
    {
        if ((!PlayerPrefs.HasKey("MobileAnchorFirstReset")) && status == 1)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstReset", 1);
        }
        else if ((status != 1) && PlayerPrefs.HasKey("MobileAnchorFirstReset") && status <= 3)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstReset", status);
        }
    }
    public static int getMobileAnchorFirstResetStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstReset");
    }

    public static void setMobileAnchorFirstDrawEndStatus(int status)
    {
        if ((!PlayerPrefs.HasKey("MobileAnchorFirstDrawEnd")) && status == 1)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstDrawEnd", 1);
        }
        else if ((status != 1) && PlayerPrefs.HasKey("MobileAnchorFirstDrawEnd") && status <= 3)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstDrawEnd", status);
        }
    }
    public static int getMobileAnchorFirstDrawEndStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstDrawEnd");
    }

    public static void setMobileAnchorFirstSetStatus(int status)
    {
        if ((!PlayerPrefs.HasKey("MobileAnchorFirstSet")) && status == 1)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstSet", 1);
        }
        else if ((status != 1) && PlayerPrefs.HasKey("MobileAnchorFirstSet") && status <= 3)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstSet", status);
        }
    }
    public static int getMobileAnchorFirstSetStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstSet");
    }

    /// <summary>
    /// The file sits under the same persistent folder that GeneralPath returns.
    /// </summary>
    public static string GetTemporaryTxtPath()
    {
        return Application.persistentDataPath + "/APP/Person" + "/temporary.txt";
    }

    public static void deleteTemporyTxt()
    {
        // Deletes only when the file exists, so calling this with no temporary file does nothing.
        FileInfo fi = new FileInfo(GetTemporaryTxtPath());
        if (fi.Exists)
        {
            fi.Delete();
        }
    }
    /// <summary>
    /// 设置当前登录用户
    /// </summary>
    /// <param name="value"></param>
    public static void SetCusotmerID(int value) {
        // Read back by GetCustomerID; the selected-client getter and the favourite calls depend on
        // this value.
        PlayerPrefs.SetInt("MobileCustomerID", value);
    }
    /// <summary>
    /// 获取当前登录用户
    /// </summary>
    /// <returns></returns>
    public static int GetCustomerID() {
       // Returns 0 before any login has stored an ID.
       return PlayerPrefs.GetInt("MobileCustomerID");
    }
    /// <summary>
    /// 获取当前时间 
    /// </summary>
    /// <returns></returns>
    public  static string GetNowTime()
    {
        // Date and time are joined by two spaces, giving the form "yyyy-MM-dd  HH:mm:ss".
        return DateTime.Now.ToString("yyyy-MM-dd") + "  " + DateTime.Now.ToString("HH:mm:ss");
    }
    /// <summary>
    /// 设置登录返回的GUID值
    /// </summary>
    /// <param name="value"></param>
    public static void SetLoginGUID(string value) {
        PlayerPrefs.SetString("LoginGUID",value);
    }
    /// <summary>
    /// 获取登录返回的guid值
    /// </summary>
    /// <returns></returns>
    public static string GetLoginGUID() {
            return PlayerPrefs.GetString("LoginGUID");
     }
    /// <summary>
    /// 检测网络状态
    /// </summary>
    /// <returns></returns>
    public static bool IsConnectInternet() {
        // Only the LAN and carrier reachability states count as connected; NotReachable gives
        // false.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
            }
        return false;
    }
    /// <summary>
    /// 设置当前客户详细信息
    /// </summary>
    /// <param name="data"></param>
    public static void SetCurSelectClientDataJsonStr(ClientsResponseData data) {
        // Passing null stores an empty string, which GetCurSelectClientDataJsonStr reads back as
        // no selection.
        string curJsonStr = string.Empty;
        if (data != null)
        {
            curJsonStr = JsonConvert.SerializeObject(data);
        }
        PlayerPrefs.SetString("CurSelectClientDataJsonStr", curJsonStr);
    }
    /// <summary>
    /// 获取当前选择客户详细信息
    /// </summary>
    /// <returns></returns>
    public static ClientsResponseData GetCurSelectClientDataJsonStr() {
        // An empty or missing entry returns null without parsing.
        string curJsonStr = null;
        curJsonStr = PlayerPrefs.GetString("CurSelectClientDataJsonStr");
        ClientsResponseData clientRespData = null;
        
        if (!string.IsNullOrEmpty(curJsonStr)) {
            clientRespData= JsonConvert.DeserializeObject<ClientsResponseData>(curJsonStr);
            // A stored client that belongs to a different logged-in customer is discarded and the
            // key is emptied; a CustomerID of 0 is kept for any user. For example, with ID 5
            // stored and GetCustomerID returning 7, the result is null.
            if (clientRespData.CustomerID!=0 && clientRespData.CustomerID != GetCustomerID()) {
                clientRespData = null;
                SetCurSelectClientDataJsonStr(null);
            }
        }
        return clientRespData;
    }

    public static void SetSingleItemClientJsonStr(string value) {
        PlayerPrefs.SetString("SingleItemClientJsonStr",value);
    }

    public static string GetSingleItemClientJsonStr()
    {
        return PlayerPrefs.GetString("SingleItemClientJsonStr");
    }

    /// <summary>
    /// 删除当前选择客户详细信息
    /// </summary>
    public static void DeleteCurSelectClientData() {
        // After removal the getter sees an empty string and returns null.
        PlayerPrefs.DeleteKey("CurSelectClientDataJsonStr");
    }
    /// <summary>
    /// 得到当前设备的 DeviceId
    /// </summary>
    /// <returns></returns>
    public static string GetMyDeviceUniqueIdentifier()
    {
        // The identifier is Unity's device ID followed directly by the first non-empty network
        // hardware address, with no separator; when no address is found only the device ID
        // remains.
        string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        string pCmacAddress = GetMyPCMACAddress();

        return deviceUniqueIdentifier+pCmacAddress;
    }
    /// <summary>
    /// 设置 当前设备为deviceUniqueIdentifier ，设置在登录多设备的时候使用登录
    /// </summary>
    public static void SetDeviceID() {
        // Call this before GetDeviceID, which only reads the stored string and returns empty until
        // it has run.
        string temp = GetMyDeviceUniqueIdentifier();
        PlayerPrefs.SetString("DeviceIDStr", temp);
    }
    /// <summary>
    /// 得到当前网卡Mac地址
    /// </summary>
    /// <returns></returns>
    static string GetMyPCMACAddress()
    {
        // Interfaces are scanned in the order returned, and the first one whose address text is
        // non-empty wins. An interface that throws, or whose address text is empty, is skipped,
        // and the result is an empty string if none qualifies.
        NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();
        string address = string.Empty;
        foreach (NetworkInterface ni in nis)
        {
            if (address == string.Empty)
            {
                try
                {

                    address = ni.GetPhysicalAddress().ToString();
                }
                catch (Exception e1)
                {
                }
            }

        }
        return address;
    }
    /// <summary>
    /// 获取当前设备的DeviceID
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceID() {
        
        string temp = PlayerPrefs.GetString("DeviceIDStr");
        return temp;
    }
    /// <summary>
    /// 设置使用者多设备登录信息
    /// </summary>
    /// <param name="value"></param>
    public static void SetLoginD3UserDataJsonStr(string value) {
        // The stored value is not read back by GetLoginD3UserDataJsonStr, which builds its result
        // from live IDs instead.
        PlayerPrefs.SetString("LoginD3UserDataJsonStr", value);
    }

    /// <summary>
    /// 获取使用者多设备登录信息
    /// </summary>
    /// <returns></returns>
    public static string GetLoginD3UserDataJsonStr() 
    {

        // Builds a LitJson string holding the customer and company IDs that CSencesController
        // reports at call time, rather than reading PlayerPrefs.
        int customerID = 0;
        int companyID = 0;
        CSencesController.Instance.getCustomerIDAndCompanyID(out customerID, out companyID);
        MutilDeviceLoginReponseResultData mmDLRRD = new MutilDeviceLoginReponseResultData() { ID = customerID, CompanyID = companyID };
        string resultDataStr = LitJson.JsonMapper.ToJson(mmDLRRD);

        return resultDataStr;
    }

    /// <summary>
    /// 设置使用者客户详细信息
    /// </summary>
    /// <param name="value"></param>
    public static void SetCustomerInfoDataJsonStr(string value)
    {
        PlayerPrefs.SetString("CustomerInfoDataJsonStr", value);
    }
    /// <summary>
    /// 获取
    /// </summary>
    /// <returns></returns>
    public static string GetCustomerInfoDataJsonStr() {
        // Returns an empty string whatever SetCustomerInfoDataJsonStr stored.
        return string.Empty;
    }
    /// <summary>
    /// 验证输入的文本内容是否正确
    /// </summary>
    /// <param name="input"></param>
    /// <param name="minValue"></param>
    /// <param name="maxValue"></param>
    /// <returns></returns>
    public static bool JudgeInput(InputField input,long minValue, long maxValue) {
        // Both bounds are inclusive. With a range of 1 to 10, "12" and "abc" both clear the field
        // and return false, while "7" returns true and keeps the text.
        long value;
        if (Int64.TryParse(input.text, out value))
        {
            if (value < minValue || value > maxValue)
            {
                var v = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
                input.text = string.Empty;
                
                return false;
            }
            return true;
        }
        else
        {
            var v = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
            input.text = string.Empty;
            
            return false;
        }
    }
    /// <summary>
    /// Inclusive bounds as in the integer overload, but the field is cleared only when a parsed
    /// number is out of range; unparseable text stays in the field and the method returns false.
    /// </summary>
    public static bool JudgeInput(InputField input, double minValue, double maxValue)
    {
        double value;
        if (Double.TryParse(input.text, out value))
        {
            if (value < minValue || value > maxValue)
            {
                var v = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
                input.text = string.Empty;
               
                return false;
            }
            return true;
        }
        else
        {
            var v = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
            
            return false;
        }
    }
    /// <summary>
    /// Only a lower bound, which is inclusive: with minValue 0, "0" passes and "-1" is cleared.
    /// Unparseable text returns false without clearing.
    /// </summary>
    public static bool JudgeInput(InputField input, double minValue)
    {
        double value;
        if (Double.TryParse(input.text, out value))
        {
            if (value < minValue)
            {
                var v = string.Format("请输入大于{0}的数", minValue);
                input.text = string.Empty;
              
                return false;
            }
            return true;
        }
        else
        {
            var v = string.Format("请输入大于{0}的数", minValue);
           
            return false;
        }
    }

    /// <summary>
    /// 给定房间的Guid，返回某个房间的房高
    /// </summary>
    /// <param name="roomGuid"></param>
    /// <returns></returns>
    public static double RoomHeight(string roomGuid)
    {
        // The room height is scaled by 1000 with no fallback, so a room whose height comes back as
        // 0 gives 0.
        RoomDto drDto = ShareMethods.GetRoomDtoDataByGUID(roomGuid);
        return ShareMethods.returnRoomHeight(drDto) * 1000;
    }

    /// <summary>
    /// 返回当前选中房间的房高
    /// </summary>
    /// <returns></returns>
    public static double RoomHeight()
    {
        // Uses the room last clicked; a result of 0 or less is replaced by 2800, so callers always
        // get a positive height.
        RoomDto drDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        double curHeight =ShareMethods.returnRoomHeight(drDto) * 1000;
        if (curHeight <= 0)
        {
            return 2800;
        }
        else {
            return curHeight;
        }
    }

    /// <summary>
    /// 获取当前鼠标RayHit UI 次数
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    public static List<RaycastResult> GetRaycastHitCout(PointerEventData eventData)
    {
        // Despite the name this returns the hit list itself; callers take Count for the number of
        // UI elements under the pointer.
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results;
    }

    /// <summary>
    /// 得到方案首图
    /// </summary>
    /// <returns></returns>
    public static string SolutionMainPhoto()
    {
        // Returns the GUID of the first texture flagged as the main photo, or an empty string when
        // the list is empty or none is flagged.
        string mainPhotoGUID = string.Empty;
        if (ShareMethods.currentProgramData.solutionTextures.Count <= 0) { return mainPhotoGUID; }
        foreach (var item in ShareMethods.currentProgramData.solutionTextures)
        {
            if (item.isMainPhoto)
            {
                mainPhotoGUID = item.gUID;
                break;
            }
        }
        return mainPhotoGUID;
    }

    /// <summary>
    /// Loads from a Resources folder path of the form "PC/&lt;type&gt;/&lt;name&gt;", so
    /// LoadSprite("icon") looks in "PC/2D/icon"; a missing asset yields null.
    /// </summary>
    public static Sprite LoadSprite(string name,string type="2D")
    {
        return Resources.Load<Sprite>("PC/"+type+"/" + name);
    }

    public static void AlertTips(string text,float timer = 1) {
    }
    public static void HideAlert() {
    }

    /// <summary>
    /// Returns null when the pointer is over no raycast-target UI.
    /// </summary>
    public static GameObject CurrentClickUIName()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        // The raycast is made at the pointer's position. The first hit is the first entry in the
        // event system's sorted result list.
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count > 0)
        {
            return results[0].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 判断是否是当前场景，泛指package场景
    /// </summary>
    /// <param name="levele"></param>
    /// <returns></returns>
    public static bool IsCurrentScene( int levele) {
        // Compares build indices, so the argument must be the scene's index in the build settings,
        // not its name.
        if (SceneManager.GetActiveScene().buildIndex == levele) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 根据不同数据，返回具体的数据图片的类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string ReturnImageType(int type) {
        // Maps the image type codes 1 to 5 to their display labels; any other code gives an empty
        // string.
        string tp = string.Empty;
        switch (type)
        {
            case 1:
                tp = "预览图";
                break;
            case 2:
                tp = "高清图";
                break;
            case 3:
                tp = "全景图";
                break;
            case 4:
                tp = "4k图";
                break;
            case 5:
                tp = "全屋漫游";
                break;
            default:
                break;
        }
        return tp;
    }

    public static void OpenLoadingPanel(string message = "")
    {
    }

    public static void CloseLoadingPanel()
    {
    }

    public static void SaveLeftMenuTxt(string content)
    {
        
    }
    /// <summary>
    /// 获取app设置的版本号
    /// </summary>
    public static string Verison     //属性，只读
    {
        // Reads PlayerPrefs on each access and is empty until SetMobileVerison has run.
        get { return GetMobileVerison(); }
    }
    public static void SetMobileVerison(string mobileVer)
    {
        PlayerPrefs.SetString("MobileVerison", mobileVer);
    }
    public static string GetMobileVerison()
    {
        return PlayerPrefs.GetString("MobileVerison");
    }
    /// <summary>
    /// 获取内部版本号
    /// </summary>
    /// <returns></returns>
    public static int InterVersion  //属性，只读
    {
        // Reads PlayerPrefs on each access and is 0 until SetMobileInterVersion has run.
        get { return GetMobileInterVersion(); }
    }
    public static void SetMobileInterVersion(int mobileInterVersion) {
        PlayerPrefs.SetInt("MobileInterVersion", mobileInterVersion);
    }
    public static int  GetMobileInterVersion() {
       return  PlayerPrefs.GetInt("MobileInterVersion");
    }
    /// <summary>
    /// 设置app是否收费
    /// </summary>
    public static void SetYZAppMemberShipState(string timer, bool isShipOn)
    {
        // The membership flag changes only for this session, while the expiry text is saved to
        // PlayerPrefs and read back by GetLicenseExpireDate.
        IsMemberShipOn = isShipOn;
        SetMemberShipExpireDate(timer);
        return;
    }
    /// <summary>
    /// 设置app到期时间
    /// </summary>
    /// <param name="value"></param>
    public static void SetMemberShipExpireDate(string value)
    {
        PlayerPrefs.SetString("MemberShipExpireDate", value);
    }
    /// <summary>
    /// 获取到期时间
    /// </summary>
    /// <returns></returns>
    public static string GetLicenseExpireDate()
    {
        return PlayerPrefs.GetString("MemberShipExpireDate");
    }
    /// <summary>
    /// 判断用户是否购买了专业版的客户端IsMemberShipOn值为false时购买了 true时未购买 IsVip值为true时为专业版
    /// </summary>
    public static bool IsVip//属性，只读
    {
        // Simply the inverse of IsMemberShipOn, so it is false until a false membership state is
        // set.
        get { return !IsMemberShipOn; }
    }

    /// <summary>
    /// 设置当前高度下的标注线隐藏
    /// </summary>
    public static void HideMarkLine() {
        // Clearing both references drops the current 2D line object and the tapped object, which
        // hides the dimension line for the present selection.
        DrawLineTo2D.current.currentDrawLine2DProductObj = null;
        DrawRoomScript.drawRoomScript.ontapGObj = null;
    }

    /// <summary>
    /// Fills three linked dropdowns from a province → city → district-list dictionary. The city
    /// list uses the province shown in the first caption after its options are added, and the
    /// district list uses the shown province and city; a caption that is not a dictionary key makes
    /// the lookup throw.
    /// </summary>
    public static void GetAddressFromJson(Dropdown proviceList, Dropdown cityList, Dropdown countryList)
    {

        Dictionary<string, Dictionary<string, List<string>>> proviceDic = RoomStyleAndType.Instance.proviceDic;

        proviceList.ClearOptions();
        List<string> proviceDataList = new List<string>();
        foreach (var key in proviceDic.Keys)
        {
            proviceDataList.Add(key);
        }
        proviceList.AddOptions(proviceDataList);
       
        cityList.ClearOptions();
        List<string> cityDataList = new List<string>();
        foreach (var key in proviceDic[proviceList.captionText.text])
        {
            cityDataList.Add(key.Key);
        }
        cityList.AddOptions(cityDataList);

       
        var countryDataList = proviceDic[proviceList.captionText.text][cityList.captionText.text];
        countryList.ClearOptions();
        countryList.AddOptions(countryDataList);

    }

    /// <summary>
    /// Root folder for per-user files; the temporary text file and the Logos folders live under it.
    /// </summary>
    public static string GeneralPath
    {
        get
        {
            return Application.persistentDataPath + "/APP/Person";
        }
    }

    /// <summary>
    /// 获取外网IP
    /// </summary>

    public static string GetExtenalIpAddress_0()
    {
        // Any failure, including a page without brackets, returns the placeholder text instead of
        // throwing.
        string IP = "未获取到外网ip";
        try
        {
            using System.Net.WebClient client = new System.Net.WebClient();

            client.Encoding = System.Text.Encoding.Default;

            string html = client.DownloadString("http://1111.ip138.com/ic.asp");

            client.Dispose();


            int start = html.IndexOf("[");

            int end = html.IndexOf("]");

            IP = html.Substring(start + 1, end - 1 - start);


        }
        catch (Exception ex)
        {

        }
        return IP;
    }

    public static string GetExtenalIpAddress()
    {
        using (var client = new WebClient())
        {
            try
            {
                // Sends the default system credentials with the request.
                client.Credentials = CredentialCache.DefaultCredentials;
                var dtbuff = client.DownloadData("http://pv.sohu.com/cityjson?ie=utf-8");
                string downloadString = Encoding.UTF8.GetString(dtbuff);
                client.Dispose();

                // Takes the first dotted quad of 1 to 3 digits a part. With no match
                // the result is an empty string, and a download failure returns null.
                var match = Regex.Match(downloadString, @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
                return match.Value;
            }
            catch (Exception exception)
            {
                return null;
            }
        }
    }
    /// <summary>
    /// 获取所有的自适应大小
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector2 GetPreferredSize(GameObject obj)
    {
        
        // The forced rebuild makes the layout values current before they are read. The object must
        // carry a RectTransform and a ContentSizeFitter, or the axis helpers fail.
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.GetComponent<RectTransform>());

        return new Vector2(
            HandleSelfFittingAlongAxis(0, obj),
            HandleSelfFittingAlongAxis(1, obj));
    }

    /// <summary>
    /// Axis 0 reads the horizontal fit mode and axis 1 the vertical one. MinSize returns the layout
    /// minimum, and every other mode, including Unconstrained, returns the preferred size.
    /// </summary>
    private static float HandleSelfFittingAlongAxis(int axis, GameObject obj)
    {
        ContentSizeFitter.FitMode fitting = (axis == 0 ? obj.GetComponent<ContentSizeFitter>().horizontalFit : obj.GetComponent<ContentSizeFitter>().verticalFit);
        if (fitting == ContentSizeFitter.FitMode.MinSize)
            return LayoutUtility.GetMinSize(obj.GetComponent<RectTransform>(), axis);
        else
            return LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), axis);
    }

    /// <summary>
    /// RGB 89, 163, 72 scaled into Unity's 0 to 1 colour range.
    /// </summary>
    [HideInInspector]
    public static Color BrandGreen = new Color(89f / 255, 163f / 255, 72f / 255);
    /// <summary>
    /// Builds a new mid-grey colour (163 on each channel) on every access.
    /// </summary>
    public static Color GrayColor
    {
        get { return new Color(163f / 255, 163f / 255, 163f / 255); }
    }

    /// <summary>
    /// 如果文本为空返回True
    /// </summary>
    /// <param name="value"></param>
    public static bool ChangeInputTxt(string value)
    {
        // Returns true only for null, empty or non-integer text. Any integer, including 0 or a
        // negative number, returns false, because isOut starts false and the positive branch only
        // sets false again.
        bool isOut = false;
        if (string.IsNullOrEmpty(value))
        {
            isOut = true;
        }
        else
        {
            int number;
            if (Int32.TryParse(value, out number))
            {
                if (number > 0)
                {
                    isOut = false;
                }
            }
            else {
                isOut = true;
            }
        }
        return isOut;

    }
    /// <summary>
    /// 设置保存登录位置
    /// </summary>
    /// <param name="str"></param>
    public static void SetLocateInfo(string str="") {
        // With no argument, an empty string is stored, clearing the saved location.
        PlayerPrefs.SetString("Locate",str);
     }

    public static string GetLocateInfo
    {
        get { return PlayerPrefs.GetString("Locate"); }
    }

    /// <summary>
    /// Checks the object itself first and then each ancestor, returning the nearest component of
    /// type T, or null when the object is null or no ancestor has one.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    /// <summary>
    /// 数字转文字
    /// </summary>
    /// <param name="inputNum"></param>
    /// <returns></returns>
    public static void GetChineseByNumber(string inputNum,out string value)
    {
        string[] arab = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        string[] chine = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        string[] units = new string[] { "", "十", "百", "千", "万", "十", "百", "千", "亿" };
        char[] strArr = inputNum.ToString().ToCharArray();
        string chine_num = string.Empty;
        // Each digit is followed by its place unit counted from the right, so "12" gives "一十二".
        // A zero takes no unit: it is read once before the next non-zero digit ("105" gives
        // "一百零五") and not at the end ("10" gives "一十"). 万 is written only when the 万 group
        // (the four places above the units) holds a non-zero digit ("100200" gives "一十万零二百");
        // a zero group is read as the other zeros ("300005000" gives "三亿零五千").
        // More than 9 digits runs past units, and a non-digit character indexes outside chine;
        // both throw.
        for (int i = 0; i < strArr.Length; i++)
        {
            // A lone "0" skips this branch and is written as 零 followed by an empty unit.
            if (strArr[i] == '0' && strArr.Length > 1)
            {
                if (strArr.Length - 1 - i == 4 && long.Parse(inputNum) / 10000 % 10000 != 0) chine_num += units[4];
                else if (i + 1 < strArr.Length && strArr[i + 1] != '0') chine_num += chine[0];
                continue;
            }
            chine_num += chine[strArr[i] - '0'];
            chine_num += units[strArr.Length - 1 - i];
        }
        value = chine_num;
    }

    /// <summary>
    /// 正则表达式判断email格式是否正确
    /// </summary>
    public static bool IsCorrectEmialAddress(string email)
    {
        Regex reg = new Regex(@"^[a-zA-Z0-9_.-]+@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*\.[a-zA-Z0-9]{2,6}$");
        return reg.IsMatch(email);
    }

    /// <summary>
    /// 判断当前路径的文件是否存在
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static bool isExit(string path)
    {
        // Uses File.Exists, so a directory path returns false.
        bool m_isHas = false;
        if (File.Exists(path))
        {
            m_isHas = true;
        }
        else
        {
            m_isHas = false;
        }
        return m_isHas;
    }
    /// <summary>
    /// 收藏
    /// </summary>
    /// <param name="id"></param>
    /// <param name="state"></param>
    /// <param name="callback"></param>
    /// <param name="type"></param>
    public static void SetFavrioutState(int id, bool state, Action<bool> callback, int type = 1)
    {
        // Shows the loading indicator before the request; each response callback hides it again
        // and then reports through the callback and a toast.
        string tips = string.Empty;

        CUserInterface.fnSetLoading("1");
        if (state)
        {

            // A true state adds the item to the current customer's favourites; a failure passes
            // the server's error message to the toast.
            MobileController.instance.personAddFavorite(GetCustomerID(), type, id, delegate (bool n, defaultData data)
            {
                CUserInterface.fnSetLoading("0");
                if (n && data.IsOperationSuccess)
                {
                    tips = "收藏成功";
                    callback(true);
                }
                else
                {
                    callback(false);
                    tips = data.ErrorMessage;
                }
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tips);
            });

        }
        else
        {
            // A false state removes the favourite, and success needs the result text to equal
            // "Success" exactly; any other outcome shows a fixed error message.
            MobileController.instance.personDelFavorite(GetCustomerID(), type, id, delegate (bool n, DelFavoriteResponeData data)
            {
                CUserInterface.fnSetLoading("0");
                if (n && data.ActionResult.Result.Equals("Success"))
                {
                    tips = "取消收藏成功";
                    callback(true);
                }
                else
                {
                    tips = "出现错误";
                    callback(false);
                }
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tips);
            });

        }
    }

    /// <summary>
    /// Returns null when the file is missing; otherwise the whole file is read into memory before
    /// decoding.
    /// </summary>
    public static Texture2D ReadTexture(string url)
    {
        Texture2D texture = null;
        if (!System.IO.File.Exists(url))
        {
            return texture;
        }
        FileStream fileStream = new FileStream(url, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, bytes.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        // The 2x2 size is only a starting value; LoadImage resizes the texture to the decoded
        // image.
        texture = new Texture2D(2, 2);
        bool isLoadImg = texture.LoadImage(bytes);
        texture.Apply();
        return texture;
    }
    /// <summary>
    /// 将纹理转换为sprite
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static Sprite DisplaySprite(string url)
    {
        // The sprite covers the whole texture with its pivot at the centre, and a missing file
        // gives null.
        Sprite sprite = null;
        Texture2D texture = ReadTexture(url);
        if (texture != null)
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }


    /// <summary>
    /// 创建文件和保存文件
    /// </summary>
    /// <param name="id"></param>
    /// <param name="bytes"></param>
    public static void PathWay(int id, byte[] bytes)
    {
        // Each ID gets its own folder, Logos/<id>/<id>.png, which is created first if missing; an
        // existing file is overwritten. Any write error is caught and ignored.
        string dataPath = null;


        if (!Directory.Exists(GeneralPath + "/Logos/" + id))
        {
            //不存在文件夹就直接创建
            Directory.CreateDirectory(GeneralPath + "/Logos/" + id);
        }
        dataPath = GeneralPath + "/Logos/" + id + "/" + id + ".png";
        try
        {


            if (File.Exists(dataPath))
            {
                File.WriteAllBytes(dataPath, bytes);
            }
            else
            {
                FileInfo file = new FileInfo(dataPath);
                File.WriteAllBytes(dataPath, bytes);
            }
        }
        catch (Exception e1)
        {
        }
    }

    /// <summary>
    /// Deletes, with all contents, every logo folder whose name is not in the list, matching the
    /// per-ID folders PathWay creates. With ["3"], Logos/3 is kept and Logos/7 is removed; nothing
    /// happens when the Logos folder does not exist.
    /// </summary>
    public static void CheckLogo(List<string> companyIds)
    {
        if (!Directory.Exists(GeneralPath + "/Logos"))
            return;
        var dir = new DirectoryInfo(GeneralPath + "/Logos");
        DirectoryInfo[] dirs = dir.GetDirectories();
        foreach (var item in dirs)
        {
            if (!companyIds.Contains(item.Name))
            {
                item.Delete(true);
            }
        }

    }

    /// <summary>
    /// 弹出当前值
    /// </summary>
    /// <param name="value"></param>
    public static void DebugInfo(string value)
    {
    }


    /// <summary>
    /// 设置墙壁尺寸
    /// </summary>
    /// <param name="value"></param>
    public static void _UserSetWallSize(string value,bool openInputNumberPanel)
    {
        // Nothing runs unless the panel, the wall size controller and its label all exist; the fac
        // text is hidden even when openInputNumberPanel is false. Any exception raised here ends
        // in a failure toast.
        try
        {
            if (InputNumberPanel.Instance != null && WallSizeController.Instance != null &&  WallSizeController.Instance.myLabel!=null)
            {
                if (InputNumberPanel.Instance.facText != null && InputNumberPanel.Instance.facText.activeSelf)
                {
                    InputNumberPanel.Instance.facText.SetActive(false);
                }
                if (openInputNumberPanel)
                {
                    // The first callback applies the confirmed size, and the second updates the
                    // label as the number changes.
                    InputNumberPanel.Instance.Open(delegate (string n)
                    {
                        CUserInterface.userInterface.fnSetWallSize(n);
                    }, value, delegate (string n)
                    {
                        if (WallSizeController.Instance != null && WallSizeController.Instance.myLabel != null)
                        {
                            WallSizeController.Instance.myLabel.text = n;
                            GameObject bg = ShareMethods.GetSubGameObjectBySubName(WallSizeController.Instance.myLabel.gameObject, "bg");
                            // The background is sized to at least three characters: "90" gives 3 ×
                            // wallLabelwidth and "4500" gives 4 × wallLabelwidth.
                            if (bg != null && bg.GetComponent<UIWidget>() != null)
                                bg.GetComponent<UIWidget>().width = (n.Length > 2 ? n.Length : 3) * PlatformDefaultValue.wallLabelwidth;
                        }
                    }, WallSizeController.Instance.changePointWallMaxNum);
                }
            }
        }
        catch
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("设置墙壁尺寸失败,请重新尝试.");
        }


    }

    /// <summary>
    /// 设置标注线长度
    /// </summary>
    public static void _UserSetMargineLineDistance(string value)
    {
        // IsChangeWall is reset before opening so the panel does not work in wall mode. A call
        // with only a string argument binds to this overload, because C# prefers the candidate
        // that needs no default argument.
        InputNumberPanel.Instance.IsChangeWall = false;
        InputNumberPanel.Instance.Open(delegate (string n)
            {
                DrawLineTo2D.current.fnSetMargineLineDistance(n);
            }
            , value,delegate (string n) {//只能用这个方式刷新，不能直接在this.lable()上赋值，不然程序会报null错误
                FurnitureMarginLine.Instance.MargineLineLabel.text = n ;
            }
            );
    }

    /// <summary>
    /// Confirms through the furniture-to-wall distance setter, and updates the given label only
    /// when one is supplied.
    /// </summary>
    public static void _UserSetMargineLineDistance(string value,UILabel label = null)
    {
        InputNumberPanel.Instance.IsChangeWall = false;
        InputNumberPanel.Instance.Open(delegate (string n)
        {
            DrawLineTo2D.current.fnSetFurniturAndWallDistance(n);
        }
         , value, delegate (string n) {//只能用这个方式刷新，不能直接在this.lable()上赋值，不然程序会报null错误
             if(label != null) {
                 label.text = n;
             }
         });
    }

    /// <summary>
    /// 设置标注线长度
    /// </summary>
    public static void _UserSetWallLineDistance(string value)
    {
        // Same panel flow as the margin-line overload, but the confirmed value goes to the
        // wall-line distance setter.
        InputNumberPanel.Instance.IsChangeWall = false;
        InputNumberPanel.Instance.Open(delegate (string n)
        {
            DrawLineTo2D.current.fnSetWallLineDistance(n);
        }
         , value,delegate (string n) {//只能用这个方式刷新，不能直接在this.lable()上赋值，不然程序会报null错误
             FurnitureMarginLine.Instance.MargineLineLabel.text = n;
         }
         );
    }

    /// <summary>
    /// string转化为vector2
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Vector2 ConventStringToVector2(string value){
        // Expects "x_y", so "1.5_2" gives (1.5, 2). Null or empty gives Vector2.zero, parts beyond
        // the second are ignored, and a missing second part or non-numeric text throws.
        Vector2 returnValue = Vector2.zero;
        if(string.IsNullOrEmpty(value)){
            return returnValue;
        }
        
        var valueArray = value.Split('_');
        var x = float.Parse(valueArray[0]);
        var y = float.Parse(valueArray[1]);
        returnValue = new Vector2(x,y);
        return returnValue;
    }

    #region 
    /// <summary>
    /// Width is the distance from corner 0 to corner 2 and height from corner 0 to corner 1 of the
    /// collider corners; a null target leaves both at 0.
    /// </summary>
    public static void ReCaculateFurnitureSize(GameObject target, out float width, out float height)
    {
        width = 0;
        height = 0;
        if (target != null)
        {
            var furnitureCorners = ShareMethods.get2DGObjBoxColliderFourCorners(target);
            width = Vector3.Distance((Vector3)furnitureCorners[2], (Vector3)furnitureCorners[0]);
            height = Vector3.Distance((Vector3)furnitureCorners[1], (Vector3)furnitureCorners[0]);
        }    
    }
    #endregion
    /// <summary>
    /// 得到当前手机设备信息
    /// </summary>
    /// <returns></returns>
    public static string GetCurDeviceInfo()
    {
        // Returns an empty string on every call.
        return string.Empty;
    }

    /// <summary>  
    /// 按图片宽高缩放图片  
    /// </summary>  
    /// <param name="source">原图片</param>  
    /// <param name="targetWidth">缩放后的宽度</param>  
    /// <param name="targetHeight">缩放高度</param>  
    /// <returns></returns>  
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // incX reduces to 1/targetWidth, so each output pixel maps to a normalised coordinate.
        // With targetWidth 4, pixel 5 lies in column 1 and row 1, sampling at u = 0.25 and v =
        // 1/targetHeight. The result is created with mipmaps, but only mip level 0 is filled.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
        float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor((float)px / (float)targetWidth));
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    /// <summary>
    /// 获取保存文件路径
    /// </summary>
    /// <returns></returns>
    public static string GetWindowsSaveFilePath()
    {
        // The editor uses a folder beside Assets, and standalone players use
        // persistentDataPath/App/; any other platform returns null.
        string path = null;

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Every "Assets" in the path is removed and slashes become backslashes, so
            // "C:/Proj/Assets" becomes "C:\Proj\AssetBundles\".
            path = Application.dataPath.Replace("Assets", "") + "AssetBundles\\";
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.persistentDataPath + "/App/";
        }
        return path;
    }

    public static void DeleteAssetsFile(string path)
    {
        // Does nothing when the file does not exist.
        FileInfo fi = new FileInfo(path);
        if (fi.Exists)
        {
            fi.Delete();
        }
    }

    #region 修改方法同步倒dll中 ,将src中的值复制到dst中
    /// <summary>
    /// Copies by the compile-time type T, so properties that exist only on a derived runtime type
    /// are skipped. Values are assigned directly, so reference-typed properties end up shared
    /// between src and dst.
    /// </summary>
    public static void CopyProps<T>(T src, T dst)
    {
        foreach (var prop in typeof(T).GetProperties())
        {
            if (prop.CanRead && prop.CanWrite)
            {
                prop.SetValue(dst, prop.GetValue(src, null), null);
            }
        }
    }
    #endregion
    /// <summary>
    /// 加载Www
    /// </summary>
    /// <param name="url"></param>
    /// <param name="act"></param>
    /// <returns></returns>
    public static IEnumerator LoadWWW(string url, Action<WWW> act)
    {
        // Must be started as a coroutine. The callback runs only when the request finishes without
        // an error, while CloseLoadingPanel runs in either case.
        WWW www = new WWW(url);
        yield
            return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
            act(www);
        CloseLoadingPanel();

    }

    #region 获取公网IP

    /// <summary>
    /// The query string ends with "ip=", so an address is appended to this text to form a lookup
    /// request.
    /// </summary>
    public static string URL = "https://restapi.amap.com/v3/ip?key=YOUR_AMAP_KEY&ip=";

    #endregion
}
