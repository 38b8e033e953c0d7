/*
 * Holds the game server base address and the relative endpoint paths that callers append to it.
 * SERVER_URL reads the debug url from GameInitConfigUtil when useDebugServerUrl is set, else the
 * value saved in PlayerPrefs, else null; the mini gate getters join a platform-chosen prefix to
 * the GATE paths.
 */
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

namespace Syrivel.Utils{
	public class WWWUrlConst {
		/// <summary>
		/// PlayerPrefs key under which an assigned server url persists between runs.
		/// </summary>
		private const string SERVER_URL_KEY = "server_url_key";
		public static string SERVER_URL{
			get{
				// The debug flag wins even when a url is saved, so a saved value is ignored while
				// it is on.
				if(GameInitConfigUtil.config.useDebugServerUrl){
					return GameInitConfigUtil.config.debugServerUrl;
				}else if(PlayerPrefs.HasKey(SERVER_URL_KEY)){
					return PlayerPrefs.GetString(SERVER_URL_KEY);
				}else{
					return null;
				}
			}
			set{ 
				// Assigning null removes the saved key, so the getter falls back to null again
				// unless debug is on.
				if(value==null){
					PlayerPrefs.DeleteKey(SERVER_URL_KEY);
				}else{
					PlayerPrefs.SetString(SERVER_URL_KEY,value); 
				}
			}
		}
		
		/// <summary>
		/// Paths are joined by plain concatenation with no separator added, so each prefix must end
		/// with one.
		/// </summary>
		public static string miniGateServersUrl{
			get{
				return miniGateServerUrlPre + WWWUrlConst.GATE_SERVERURLS;
			}
		}
		
		public static string miniGateServerMsgUrl{
			get{
				return miniGateServerUrlPre + WWWUrlConst.GATE_SERVER_MSG;
			}
		}
		
		public static string miniGateServerThirdPay{
			get{
				return miniGateServerUrlPre + WWWUrlConst.GATE_SERVER_THIRDPAY;
			}
		}
		
		private static string miniGateServerUrlPre{
			get{

				// Android uses a prefix fixed in code; every other platform reads miniGateUrl from
				// the game config.
				if(Application.platform == RuntimePlatform.Android){
					return "http://203.0.113.10:6688/miniGate/";
				}else{
					return GameInitConfigUtil.config.miniGateUrl;
				}
			}
		}
		
		/// <summary>
		/// Taken from the pay config, independent of SERVER_URL.
		/// </summary>
		public static string iapServerUrl{
			get{
				return PayConfigUtil.config.iapServerUrl;
			}
		}
		
		
		//IOS登录
		public const string IOS_LOGIN = "game/user/iosLogin";
		
		public const string IOS_VALIDATE = "game/user/iosValidate";
		
		/// <summary>
		/// Login group; WWWNetwork posts RELOGIN to SERVER_URL with username, password, alias and
		/// deviceId fields.
		/// </summary>
		public const string GUEST_REGISTER = "game/login/guestRegister";
		public const string REGISTER = "game/login/register";
		public const string LOGIN = "game/login/login";
		public const string RELOGIN = "game/login/relogin";
		public const string CHEAT = "game/login/cheat";
		public const string CHECK_LOGIN = "game/login/checkLogin";
		
		//游客转正式
		public const string GUEST_OFFICIAL_REGISTER = "game/login/guestChangeToOfficial";

		
		//IOS store receipt校验
		public const string IOS_STORE_VERIFY = "game/verify/check";

		
		//保存录像
		public const string SAVE_VEDIO = "game/vedio/newsave";
		
		//获取录像
		public const string LOAD_VEDIO = "game/vedio/newread";
		
		//诸神之战
		
		
		//获取自己的战斗编辑信息
		public const string EVBETO_GET = "game/newevbeto/get";
		//保存战斗编辑信息
		public const string EVBETO_SAVE = "game/newevbeto/save";
		//匹配他人
		public const string EVBETO_MATCH = "game/newevbeto/match";
		//获取战吊墙战报
		public const string EVBETO_CHALLENGE_BATTLE_LIST = "game/newevbeto/getChallengeBattleList";
		//获取防守战报
		public const string EVBETO_DEFEND_BATTLE_LIST = "game/newevbeto/getDefendBattleList";
		//获取个人邀请战报
		public const string EVBETO_BATTLE_LIST = "game/newevbeto/getBattleList";
		//获取排行榜
		public const string EVBETO_BOARD_LIST = "game/newevbeto/getBoardList";
		//英雄列表
		public const string EVBETO_HERO_LIST = "game/newevbeto/getHeros";
		//是否开启防守挑战
		public const string EVBETO_DEFEND_TIP = "game/newevbeto/newDefend";
		
		
		
		//其他
		
		//购买记录保存
		public const string BUY_RECORD_SAVE = "game/buyrecord/save";
		
		
		
		
		//云存档
		public const string SAVE_ARCHIVE = "game/newarchive/saveArchive";
		/// <summary>
		/// Archive paths share the game/newarchive prefix and, like the others here, carry no
		/// leading slash.
		/// </summary>
		public const string SAVE_SUB_ARCHIVE = "game/newarchive/saveSub";
		public const string SAVE_SHARE_ARCHIVE = "game/newarchive/saveShare";
		public const string LOAD_SUB_ARCHIVE = "game/newarchive/loadSub";
		public const string CREATE_SUB_ARCHIVE = "game/newarchive/createSub";
		public const string GET_SUB_LIST = "game/newarchive/getSubList";
		
		//gate服务器
		public const string GATE_SERVERURLS = "ip/surls";
		/// <summary>
		/// Joined to miniGateServerUrlPre by the mini gate getters above.
		/// </summary>
		public const string GATE_SERVER_MSG = "ip/getServerMsg";
		public const string GATE_SERVER_THIRDPAY = "pay/thirdPay";
		
		//版本管理
		public const string VERSION_GET = "gameUpdate/get";
		public const string VERSIOM_UPDATE_URL = "gameUpdate/down";
		/// <summary>
		/// These entries are bare names without a path prefix, unlike the endpoints above.
		/// </summary>
		public const string VERSION_UPDATE_HERO = "hero";
		public const string VERSION_UPDATE_MONSTER = "monster";
		public const string VERSION_UPDATE_ITEM = "item";
		public const string VERSION_UPDATE_PSKILL = "pskill";
		public const string VERSION_UPDATE_SCENE = "scene";
		public const string VERSION_UPDATE_MAPUI = "mapui";
		public const string VERSION_UPDATE_MAPINFO = "mapinfo";
		
		//充值设置 2014-09-15
		//  验证订单合法性
		public const string IAP_NEW_ORDER =  "check/newOrder";
		// 验证凭据合法性
		public const string IAP_DX_1 = "check/dx1";
		// 保存凭据
		public const string IAP_DX_2 = "check/dx2";
		//  订单完成
		public const string IAP_FINISH_ORDER = "check/finishOrder";
	}
}
