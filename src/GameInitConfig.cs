/*
 * Holds game-wide tuning values set in the Unity inspector: link and server settings, language
 * choice, currency ratios, floating-text styling, status materials, per-attribute stat rates and
 * coefficients for experience, damage-reduction and cost formulas. Apart from the language
 * property, every member is a plain field read by other code. Language is resolved in this order:
 * the debugLanguage override, the value cached on this instance, the value stored in PlayerPrefs,
 * and last the system language, which is then saved.
 */
using UnityEngine;

//所有与游戏初始相关的配置
public class GameInitConfig : MonoBehaviour {

	//Twitter
	public string twitterUrl;

	//服务器地址(用于获得最新的版本做判断)
	public bool useDebugServerUrl;
	public string debugServerUrl;

	#region 语言相关
	//改变语言只能通过下列任意方法进行
	bool changeLanguage=false;
	LanguageType tempLanguage;

	[Header("如果勾选该值，则会使用defualtLanguage,否则会自动根据语言环境进行判断")]
	public bool debugLanguage=false;

	public LanguageType defualtLanguage;
	#endregion

	/// <summary>
	/// The debug branch returns defualtLanguage without touching the cache or PlayerPrefs. On a
	/// first run with the system language set to Chinese Traditional the result is 中文简体, which is
	/// saved; any non-Chinese system language gives English.
	/// </summary>
	public LanguageType language { get{
			if(debugLanguage){
				//测试语言
				return defualtLanguage;
			}
			if(changeLanguage){
				return tempLanguage;
			}
			else{
				if(!PlayerPrefs.HasKey(system_language_key)){
					if(Application.systemLanguage==SystemLanguage.Chinese||Application.systemLanguage==SystemLanguage.ChineseSimplified||Application.systemLanguage==SystemLanguage.ChineseTraditional){
						tempLanguage=LanguageType.中文简体;
					}
					else{
						tempLanguage=LanguageType.English;
					}
					PlayerPrefs.SetInt(system_language_key,(int)tempLanguage);
				}
				else{
					// The stored int is cast straight back to the enum, so LanguageType's numeric
					// values must stay stable for saved choices to survive.
					tempLanguage=(LanguageType)PlayerPrefs.GetInt(system_language_key);
				}
				changeLanguage=true;
				return tempLanguage;
			}
		} set{
			// Writes through to PlayerPrefs so the choice persists across runs; while
			// debugLanguage is ticked the getter still ignores it.
			changeLanguage=true;
			tempLanguage=value;
			PlayerPrefs.SetInt(system_language_key,(int)tempLanguage);
		}}
	//语言信息保存的键
	string system_language_key="system_language_key";

	[Tooltip("是否测试版本")]
	public bool debugVersion;

	/// <summary>
	/// At the default ratio, 3 diamonds are worth 3000 gold.
	/// </summary>
	[Tooltip("金币与钻石比率，即1钻石等于多少金币")]
	public int goldDimaondRatio=1000;

	//是否检查版本
	[HideInInspector]
	public bool checkVersion=false;

	//下面都是与显示相关的
	//战斗中是否只有一个符文
	public bool  onlyOneRuneInBattle=false;
	[Tooltip("是否不计算天梯积分，用于视频测试")]
	public bool noCalculateEvbeToScore=false;

	[Tooltip("最大体力值")]
	public int maxPhyPower=600;

	/// <summary>
	/// The order argument sets which decorator Unity draws first, so the 10-pixel space (order 0)
	/// sits above the header (order 1); at the defaults a full 600-point refill is worth 120
	/// diamonds.
	/// </summary>
	[Header("每点体力的钻石价值",order=1)]
	[Space(10f,order=0)]
	public float diamondCostPerPhyPower=0.2f;

	[Tooltip("基础玩家技能点数")]
	public int basePSkillPoint=2;

	#region 与符文相关
	[Header("符文刷的位置离英雄的最近距离")]
	public float runeDisFromCha=0.4f;
	#endregion

	/// <summary>
	/// Worked example of the header formula: reaching level 6 with a=1, b=2, c=3 needs 36+12+3=51
	/// experience.
	/// </summary>
	[Space(30f,order=3)]
	[Space(10f,order=0)]
	[Header("英雄升级需要的经验公式(level表示要升级到的等级，比如5级升到6级需要的经验，这里level为6):",order=1)]
	[Header("params中的level表示英雄等级小于等于该值时使用对应的参数，等级从第一个数组开始比较",order=2)]
	[Header("a*level*level+b*level+c",order=3)]
	public  HeroUpExpParamEntity[] upExpParams;

	#region 飘字相关
	[Header("飘字模块:")]
	public int normalTipFontSize=25;
	public Color normalTipColor=Color.black;

	[Header("暴击飘字")]
	//艺术文本效果飘字
	[Tooltip("普通提示艺术字体颜色")]
	public Color normalATColor=Color.white;
	/// <summary>
	/// Fields without an initializer start at 0 or, for Color, fully transparent black, so they
	/// show nothing useful until set in the inspector.
	/// </summary>
	public int critTipFontSize;
	public Color critTipColor;
	[Tooltip("暴击艺术文本缩放系数")]
	public float critATScaleMul=0.5f;
	public Vector3 critShowOffset=Vector3.zero;
	//暴击延迟显示飘血
	public float critShowDelayTime;

	[Header("经验飘字")]
	public int expTipFontSize;
	public Color expTipColor;
	[Tooltip("经验艺术文本缩放系数")]
	public float expATScaleMul=0.5f;

	//以下飘字采用艺术文本达到描边效果(一般阳光背景下深色描边，阴暗环境下淡色描边)
	[Header("伤害类型飘字（颜色不包括描边）")]
	[Tooltip("普通伤害颜色")]
	public Color normalHurtColor;
	[Tooltip("特殊暴击伤害颜色")]
	public Color specialCritHurtColor;
	[Tooltip("治疗颜色")]
	public Color cureColor;

	[Tooltip("普通伤害艺术文本缩放系数")]
	public float normalATScaleMul=0.5f;
	[Tooltip("特殊暴击艺术文本缩放系数")]
	public float specialCritATScaleMul=0.5f;
	[Tooltip("治疗艺术文本缩放系数")]
	public float cureATScaleMul=0.5f;

	[Header("金币飘字")]
	public string goldTipPre;
	public string goldTipSuff;
	public int goldTipFontSize;
	public Color goldTipColor;
	public float goldShowDelayTime;
	[Tooltip("金币艺术文本缩放系数")]
	public float goldATScaleMul=0.5f;
	public Vector3 goldShowOffset=Vector3.zero;
	
	[Header("钻石飘字")]
	public Color diamondTipColor;
	public float diamondShowDelayTime;
	[Tooltip("钻石艺术文本缩放系数")]
	public float diamondATScaleMul=0.5f;
	public Vector3 diamondShowOffset=Vector3.zero;
	
	[Header("魔豆飘字")]
	public Color powerBeanTipColor;
	public float powerBeanShowDelayTime;
	[Tooltip("魔豆艺术文本缩放系数")]
	public float powerBeanATScaleMul=0.5f;
	public Vector3 powerBeanShowOffset=Vector3.zero;
	
	[Header("体力飘字")]
	public Color phyPowerTipColor;
	public float phyPowerShowDelayTime;
	[Tooltip("体力艺术文本缩放系数")]
	public float phyPowerATScaleMul=0.3f;
	public Vector3 phyPowerShowOffset=Vector3.zero;
	
	[Header("miss飘字")]
	public Color missTipColor;
	public float missShowDelayTime;
	[Tooltip("miss艺术文本缩放系数")]
	public float missATScaleMul=0.3f;
	public Vector3 missShowOffset=Vector3.zero;
	#endregion

	#region 顶部的头像、血条颜色
	//盟友血条
	public Color allianceHPBarColor;

	//部落血条
	public Color tribeHPBarColor;

	//中立血条
	public Color neutralHPBarColor;
	#endregion

	#region 材质
	//用于表示选中某目标的材质
	public Material highLightMaterial;
	//精灵默认材质
	public Material spriteDefaultMaterial;

	//升级飘字颜色
	public Color upLevelTipColor;
	//升级飘字延迟显示时间
	public float upLevelShowDelayTime;

	//角色升级纹理闪烁时间
	public float upLevelSwithcMaterialTime=0.8f;
	//用于升级的纹理
	public Material upLevelMaterial;
	//用于表示收到暴击的材质
	public Material getSpecialHurtMaterial;
	//用于表示治疗
	public Material cureMaterial;
	//冰冻材质
	public Material iceMaterial;
	//中毒材质
	public Material poisoningMaterial;

	//暴击受伤材质持续时间
	public float getSpecialHurtSwithcMaterialTime=0.6f;
	
	//升级飘字艺术文本缩放系数
	[Tooltip("miss艺术文本缩放系数")]
	public float upLevelATScaleMul=0.5f;
	public Vector3 upLevelShowOffset=Vector3.zero;
	//治疗闪烁时间
	public float cureSwithcMaterialTime=0.6f;
	#endregion

	//加载场景时随机选取显示的tip，以方便跳转
	public string[]  loadingTips=new string[]{};

	//角色死亡时经验惩罚
	[Tooltip("死亡死亡时经验掉落惩罚百分比")][Range(0,100)]
	public float heroDieDropExpPercent=20f;

	//使用网络同步的地图名字
	public string[] battleNetMaps=new string[]{};

	//角色最高等级
	[Tooltip("角色最高等级")]
	public int cha_max_level=30;

	//攻击速度极限
	[Tooltip("最大攻击速度")]
	public float  maxAttackSpeedPercent=1000;

	//每1点敏捷，多少点加速度百分比
	[Tooltip("每点敏捷提高百分之多少的攻击速度")]
	public float addAttackSpeedPercentPerAgility=1f;

	//每点敏捷提高多少点护甲
	[Tooltip("每点敏捷提高多少点护甲")]
	public float addArmorPerAgility=0.14f;

	//每点力量加的hp
	[Tooltip("每点力量提高多少点血量")]
	public float  addHPPerStrength=19f;

	//每点力量增加的每秒回血量
	[Tooltip("每点力量增加的每秒回血量")]
	public float addRHPPerStrength=0.03f;

	//每点智力加的魔法抗性
	[Tooltip("每点智力增加的魔法抗性")]
	public float addMagicResistancePerIQ=0.1f;

	//每点智力增加魔法能量
	[Tooltip("每点智力增加的魔法能量")]
	public float addMagicPowerPerIQ=0.1f;

	[Tooltip("自动重开需要购买的钻石数量")]
	public int autoRestartNeedBuyDiamond=10000;

	//-----公式类型--------
	[Space(10f,order=0)]
	[Space(30f,order=2)]
	[Header("怪物经验掉落公式:dropExpA*level*level+dropExpB*level+dropExpC",order=1)]
	public float dropExpA=3;
	/// <summary>
	/// At monster level 10 the defaults give 3*100+20*10+14=514 experience.
	/// </summary>
	public float dropExpB=20;
	public float dropExpC=14;



	[Space(10f,order=0)]
	[Header("护甲减伤计算公式",order=1)]
	[Header("armorLowest:护甲最低值",order=2)]
	[Header("armor为正时：armor*armorPB/(armorPA+armor*armorPB)",order=3)]
	[Header("armor为负时：-(1-armorNA^(-armor))",order=4)]
	public float armorPA=1;
	/// <summary>
	/// With the defaults, armor 10 gives 0.6/1.6=0.375 reduction, and armor -5 gives -(1-0.94^5),
	/// about -0.266, a negative reduction.
	/// </summary>
	public float armorPB=0.06f;
	public float armorNA=0.94f;
	public float armorLowest=-20;

	[Space(10f,order=0)]
	[Header("魔法减伤计算公式",order=1)]
	[Header("magicResistanceLowest:魔法抗性最低值",order=2)]
	[Header("magicResistance为正时：magicResistance*magicResistancePB/(magicResistancePA+armor*magicResistancePB)",order=3)]
	[Header("magicResistance为负时：-(1-magicResistanceNA^(-magicResistance))",order=4)]
	public float magicResistancePA=1;
	/// <summary>
	/// The defaults match the armor ones, so magic resistance 10 also yields 0.375.
	/// </summary>
	public float magicResistancePB=0.06f;
	public float magicResistanceNA=0.94f;
	public float magicResistanceLowest=-20;

	/// <summary>
	/// The default holds only 1, so every level gap gives full experience until more entries are
	/// added.
	/// </summary>
	[Header("角色等级差对应的经验掉落系数",order=1)]
	[Space(10f,order=0)]
	[Header("若数组不包括需要的等级差，则以数组最后一个的值计算",order=3)]
	[Header("以数组序号为等级差，以值为系数，数组下标为0表示对应等级差为0，值为1，表示掉落的经验为100%",order=2)]
	public float  [] levelDisExpMuls=new float[]{1f};

	/// <summary>
	/// The default holds five counts, matching the five-star cap in the header.
	/// </summary>
	[Header("角色升星需要的灵魂数(程序内置最大星级为5级)",order=1)]
	[Space(10f,order=0)]
	public int [] soulCounts=new int[]{10,20,40,60,100};

	/// <summary>
	/// new float[5] is all zeros, so stars add nothing until the values are filled in.
	/// </summary>
	[Header("角色星星数对角色基础属性与成长属性的加成，数组序号为0表示1星，序号为4表示5星",order=1)]
	[Space(10f,order=0)]
	public float [] starAdds=new float[5];

	[Header("固定加密码(不能随便改，必须与服务器一致):")]
	public string constSecurityCode="YOUR_SECURITY_CODE";

	/// <summary>
	/// With the defaults, holding 3 pages makes the next one cost 100*3^2-200=700.
	/// </summary>
	[Header("购买下一个背包页公式:a*(当前背包页数^b)+c",order=1)]
	[Space(10f,order=0)]
	public float bagA=100;
	public float bagB=2;
	public int bagC=-200;

	/// <summary>
	/// Store pages use the same defaults, so their prices match bag pages.
	/// </summary>
	[Header("购买下一个仓库页公式:a*(当前仓库页数^b)+c",order=1)]
	[Space(10f,order=0)]
	public float storeA=100;
	public float storeB=2;
	public int storeC=-200;

	[Header("升星价格：石头稀有度系数*装备等级",order=1)]
	[Space(10f,order=0)]
	public float [] upStarRarityCostMuls=new float[5];

	/// <summary>
	/// With no initializer the multiplier is 0, which makes every fusion price 0 until set.
	/// </summary>
	[Header("合成价格：当前三个装备价格的平均值*合成系数",order=1)]
	[Space(10f,order=0)]
	public float fusionCostMul;

	/// <summary>
	/// Example: level 10, breakLevelCostMul 2, rarity multiplier 5 and breakBaseCostMul 1.5 give
	/// (20+5)*1.5=37.5; all three start at 0.
	/// </summary>
	[Space(10f,order=0)]
	[Header("分解价格：(当前装备等级*breakLevelCostMul+breakRarityCostMuls[对应稀有度])*breakBaseCostMul",order=1)]
	public float breakLevelCostMul;
	public float [] breakRarityCostMuls=new float[5];
	public float breakBaseCostMul;

	//常用地址
	[Space(10f,order=0)]
	[Header("常用地址:",order=1)]
	public string appleENUrl="http://itunes.apple.com/app/idYOUR_APP_ID";
	public string appleCNUrl="https://itunes.apple.com/cn/app/idYOUR_APP_ID";
	public string faceBookUrl="https://www.facebook.com/examplestudio";

	[Space(10f,order=0)]
	[Header("用于显示的版本号:",order=1)]
	public string version="1.0";
	[Header("实际做判断的版本号:",order=0)]
	public int intVersion=2;
	public string miniGateUrl="http://203.0.113.10:8080/miniGate/";
}
