/*
 * A debug panel drawn with Unity's immediate-mode GUI. It has three rows of buttons, and each
 * button calls one method on ZENROVAN.Instance with fixed sample arguments. Results and notes are
 * appended to stringToEdit, which appears in a large text field under the rows. The third row also
 * gets one pay button for each product in ZENROVAN.GoodListJson.
 */
using UnityEngine;
using LitJson;


public class ZENROVANDebug : MonoBehaviour
{
	/// <summary>
	/// Holds the text shown in the text field. It grows as buttons append lines to it.
	/// </summary>
	public string stringToEdit = string.Empty;
	// Use this for initialization



	void Awake()
	{
	}
	/// <summary>
	/// OnGUI can run several times per frame, once for each GUI event. So the product list is read
	/// and parsed again on every pass.
	/// </summary>
	void OnGUI()
	{
		GUILayout.BeginHorizontal("button");
		if (GUILayout.Button("init",GUILayout.Height(30),GUILayout.Width(150)))
		{
			stringToEdit += "init\n";
			// Init returns an enumerable, and its enumerator is run as a coroutine on this
			// component.
			StartCoroutine(ZENROVAN.Instance.Init().GetEnumerator());
		}
		if (GUILayout.Button("login",GUILayout.Height(30),GUILayout.Width(150)))
		{
			stringToEdit += "start login \n";
			ZENROVAN.Instance.Login("loginpara");
		}
		if (GUILayout.Button("logout",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.Logout("logoutpara");
		}
		if (GUILayout.Button("start game",GUILayout.Height(30),GUILayout.Width(150)))
		{
			// Sample role data as a JSON string. Balance and VipLevel are numbers, and the other
			// fields are strings.
			ZENROVAN.Instance.StartGame("{\"RoleId\":\"123213123\", \"GameUid\":\"24201001100110123487392\", \"RoleLevel\":\"10\", \"ServerId\":\"001\",\"ServerName\":\"ServerName\", \"GameName\":\"GameName\", \"Balance\":100, \"PartyName\":\"PartyName\", \"VipLevel\":0, \"PushInfo\":\"PushInfo\"}");
		}
		if (GUILayout.Button("get porducts list",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.GetProductsList();
		}
		if (GUILayout.Button("getDeviceID",GUILayout.Height(30),GUILayout.Width(150)))
		{
			stringToEdit += ZENROVAN.Instance.GetDeviceID() + "\n";
		}
		if (GUILayout.Button("getPushToken",GUILayout.Height(30),GUILayout.Width(150)))
		{
			stringToEdit += ZENROVAN.Instance.GetPustToken() + "\n";
		}
		if(GUILayout.Button("doAddLocalPush",GUILayout.Height(30),GUILayout.Width(150)))
		{
			string 		title = "我是标题";
			string      content = "我是内容";
			// Aims one minute ahead. The time is split into a yyyyMMdd date, a two-digit hour and
			// a two-digit minute. For example, 09:59 becomes hour "10" and minute "00".
			string 		date = System.DateTime.Now.AddMinutes(1).ToString("yyyyMMdd");
			string 		hour = System.DateTime.Now.AddMinutes(1).ToString("HH");
			string 		min = System.DateTime.Now.AddMinutes(1).ToString("mm");
			Debug.Log("fwltest is date is " + date);
			Debug.Log("fwltest is Hour is " + hour);
			Debug.Log("fwltest is Min is " + min);
			ZENROVAN.Instance.doAddLocalPush(title,content,date,hour,min);		
		}
		if (GUILayout.Button("用户中心",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.userCenter();
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal("button");
		if (GUILayout.Button("switchUser",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.SwitchUser();
		}
		
		if (GUILayout.Button("exit",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.exit();
		}
		if (GUILayout.Button("print gameevent",GUILayout.Height(30),GUILayout.Width(150)))
		{
			string remark = "{\"serverid\":\"fwl\"}";
			string songfaccoutid = "1";
			ZENROVAN.Instance.printGameEventLog(songfaccoutid,remark,true);
			stringToEdit = stringToEdit + " printGameEventLog ID is " + songfaccoutid + " remark is " + remark + "\n";
		}
		
		if (GUILayout.Button("WebInvestigation",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" WebInvestigation  begin");
			ZENROVAN.Instance.WebInvestigation();
		}
		if (GUILayout.Button("CallWebView",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" CallWebView  begin");
			ZENROVAN.Instance.callWebView("title", 1, 0, "activity", string.Empty);
		}
		
		if(GUILayout.Button("doExtData",GUILayout.Height(30),GUILayout.Width(150)))
		{
			// Builds a small JSON object with two string fields and sends it as extra data tagged
			// "levelup".
			JsonData dataObject = new JsonData();
			dataObject ["RoleId"] = "112223333";
			dataObject ["ServerId"] = "6666666";
			Debug.Log (" data is " + dataObject.ToJson ());
			ZENROVAN.Instance.doSetExtData (dataObject.ToJson(),"levelup");	
		}
		
		//getbaterry
		if(GUILayout.Button("getbattery",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" getbattery  begin");
			int baterry = ZENROVAN.Instance.GetBattery();
			stringToEdit += " Battery is "+ baterry + "\n";
		}
		//Doshare
		
		if(GUILayout.Button("Doshare",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" Doshare  begin");
			JsonData dataObject = new JsonData();
			dataObject ["Title"] = "这是分享的标题";
			dataObject ["TitleUrl"] = "http://share.example/";
			dataObject ["Text"] ="这是分享的正文";
			dataObject ["ImagePath"] = "sdcard/image.jpg";
			dataObject ["SiteUrl"] = "hhttp://share.example/";
			dataObject ["Url"] = "http://share.example/";
			// shareType and sharePlatform are sent as JSON numbers, not strings.
			dataObject ["shareType"] = 3;
			dataObject ["sharePlatform"] = 0;
			ZENROVAN.Instance.doshare (dataObject.ToJson());
		}
		//doStartQRLogin
		
		if(GUILayout.Button("doStartQRLogin",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.doStartQRLogin("fwltest");
		}
		
		if(GUILayout.Button("客服",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.callCustomerServiceWeb();	
		}
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal("button");
		
		if(GUILayout.Button("打开图库",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" DoGetImage  ");
			// The four image buttons pass every combination of the two flags (0,0), (1,0), (0,1)
			// and (1,1).
			ZENROVAN.Instance.doGetImagePath(0,0);
		}
		if(GUILayout.Button("打开图库并且截图",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" DoGetImage  ");
			ZENROVAN.Instance.doGetImagePath(1,0);
		}
		if(GUILayout.Button("打开照相机",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" DoGetImage  ");
			ZENROVAN.Instance.doGetImagePath(0,1);
		}
		if(GUILayout.Button("打开照相机并截图",GUILayout.Height(30),GUILayout.Width(150)))
		{
			Debug.Log(" DoGetImage  ");
			ZENROVAN.Instance.doGetImagePath(1,1);
		}
		if(GUILayout.Button("开始录屏",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.doStartRecord();
		}
		if(GUILayout.Button("停止录屏",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.doStopRecord();
		}
		if(GUILayout.Button("开启直播",GUILayout.Height(30),GUILayout.Width(150)))
		{
			ZENROVAN.Instance.doBoradcast();
		}
		if(GUILayout.Button("保存照片",GUILayout.Height(30),GUILayout.Width(150)))
		{
			// Drops the last five characters of dataPath, cuts at the last slash, and then appends
			// the folder and file name. For example, "/x/App.app/Data" becomes "/x/App.app", then
			// "/x/Documents/", then "/x/Documents//Koala.jpg".
			string filePath= Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			filePath =filePath.Substring(0, filePath.LastIndexOf('/'))+"/Documents/";
			
			filePath+="/Koala.jpg";
			Debug.Log (filePath);
			ZENROVAN.Instance.doSaveImageToPhotoLibrary(filePath);
		}
		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal("button");
		//展示商品信息	
		JsonData array = ZENROVAN.GoodListJson;
		// Nothing is drawn in this row until GoodListJson has been set.
		if (array != null) 
		{
			
			for(int i=0;i<array.Count;i++)
			{	
				
				string goodsId = array[i]["goods_id"].ToString();
				string goodsIcon = array[i]["goods_icon"].ToString();
				// int.Parse and double.Parse throw if a field is not numeric, and a missing key
				// also fails. Either one breaks the whole OnGUI pass.
				int goodsNumber = int.Parse(array[i]["goods_number"].ToString());
				string goodsDescribe = array[i]["goods_describe"].ToString();
				double goodsPrice = double.Parse(array[i]["goods_price"].ToString());
				int goodsType = int.Parse(array[i]["type"].ToString());
				string goodsRegisterId = array[i]["goods_register_id"].ToString();
				string goodsName = array[i]["goods_name"].ToString();
				if(GUILayout.Button("商品名称:"+goodsName,GUILayout.Height(30),GUILayout.Width(150)))
				{
					// Only goods_icon and type are parsed without being used. The other fields go
					// to DoPay together with a fixed pass-through string.
					ZENROVAN.Instance.DoPay(goodsName,goodsNumber,goodsId,goodsRegisterId,goodsPrice,"我是透传" ,goodsDescribe);
				}
				
			}  
			
		} 	
		
		GUILayout.EndHorizontal();
		// The returned text is assigned back, so edits typed into the field are kept between
		// passes.
		stringToEdit = GUILayout.TextField(stringToEdit,GUILayout.Height (700),GUILayout.Width(1080));
	}
}
