/*
 * Builds behaviour-tree node objects from XML text assets loaded through Resources, caching each
 * asset's root node element by path. LoadBeTree parses a fresh tree from the cached element on
 * every call. ParseXMLNode recurses depth-first over nested node elements. CreatBtNodeFromXmlNode
 * picks each node's class from its shortClass, class or creatorClass/method attributes and builds
 * it by reflection, and ChangeParameters turns the string param values into the typed arguments of
 * the chosen constructor or method. A preCondition child element is handled the same way,
 * producing a check delegate that is attached to the node.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Globalization;

//树结点创建工具
public class BeTreeCreator
{
    /// <summary>
    /// Prefix joined with a dot to a shortClass attribute to form the full type name.
    /// </summary>
    public static string nodeNameSpace = "Syrivel.BeTree";
    /// <summary>
    /// Cache from each asset path to its root node element, shared by every tree built in the
    /// process; this class adds entries and never removes them.
    /// </summary>
    public  static Dictionary<string, XmlNode> map = new Dictionary<string, XmlNode>();

    /// <summary>
    /// Fills the cache ahead of time without building any nodes, so a later LoadBeTree for the same
    /// path skips reading the asset. A path that is already cached is left untouched.
    /// </summary>
    public static void LoadXml(string aiDoc){
        if (!map.ContainsKey(aiDoc))
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver set, loading does not fetch external resources such as DTDs that
            // the text refers to.
            doc.XmlResolver = null;
            // aiDoc is a path under a Resources folder, given without extension, whose asset is
            // read as text.
            TextAsset t = Resources.Load(aiDoc) as TextAsset;
            doc.LoadXml(t.text);
            // Only the first node element directly under root becomes the tree root.
            XmlNode rootNode = doc.SelectSingleNode("root/node");
            map.Add(aiDoc, rootNode);
        }
    }

    /// <summary>
    /// The XML is cached but the nodes are not: each call creates new node instances, so trees
    /// built from the same path share no node state.
    /// </summary>
    public static Syrivel.BeTree.BtNode LoadBeTree(string aiDoc){
        XmlNode rootNode = null;
        if (map.ContainsKey(aiDoc))
        {
            rootNode = map[aiDoc];
        }
        else
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            TextAsset t = Resources.Load(aiDoc) as TextAsset;
            doc.LoadXml(t.text);
            rootNode = doc.SelectSingleNode("root/node");
            map.Add(aiDoc, rootNode);
        }
        
        Syrivel.BeTree.BtNode root = ParseXMLNode(rootNode);
        return root;
    }

    /// <summary>
    /// Depth-first: the node is created before its children, and its direct node children are
    /// attached in document order, each with its own subtree.
    /// </summary>
    private static Syrivel.BeTree.BtNode ParseXMLNode(XmlNode xmlNode)
    {
        Syrivel.BeTree.BtNode ret = null;
        ret = CreatBtNodeFromXmlNode(xmlNode);
        XmlNodeList childNodeList = xmlNode.SelectNodes("node");
        if (childNodeList != null && childNodeList.Count > 0)
        {
            for (int i = 0; i < childNodeList.Count; i++)
            {
                Syrivel.BeTree.BtNode temp = ParseXMLNode(childNodeList[i]);
                ret.AddChild(temp);
            }
        }
        return ret;
    }

    /// <summary>
    /// Reads the optional args/param texts, then creates the node in the first mode that applies:
    /// shortClass (a type in nodeNameSpace), class (a full type name), or creatorClass plus method
    /// (a static factory that returns the node). It then sets the description from name and
    /// attaches an optional precondition.
    /// </summary>
    private static Syrivel.BeTree.BtNode CreatBtNodeFromXmlNode(XmlNode xmlNode)
    {
        Syrivel.BeTree.BtNode ret = null;
        string[] args = null;
        //读命令树的参数
        XmlNode argsNode = xmlNode.SelectSingleNode("args");
        if (argsNode != null)
        {
            XmlNodeList paramList = argsNode.SelectNodes("param");
            if (paramList != null && paramList.Count > 0)
            {
                // param values are kept as raw strings in document order; with no params, args
                // stays null, which later selects a parameterless constructor.
                args = new string[paramList.Count];
                for (int i = 0; i < args.Length; i++)
                {
                    args[i] = paramList[i].InnerText;
                }
            }
        }

        string nodeShortType = GetAttrbuteValue(xmlNode, "shortClass");
        if (nodeShortType == null)
        {
            string nodeType = GetAttrbuteValue(xmlNode, "class");
            if(nodeType == null)//未设置命令树类型使用创建者模式进行创建
            {
                string creatorType = GetAttrbuteValue(xmlNode, "creatorClass");
                string creatorMethod = GetAttrbuteValue(xmlNode, "method");
                if (creatorType == null && creatorMethod == null)
                {
                    Debug.LogError("结点既没有设置类型也没设置创建者类型:" + GetAttrbuteValue(xmlNode, "name"));
                }
                // Type.GetType with a name that is not assembly-qualified searches only the
                // calling assembly and the core library.
                System.Type type = System.Type.GetType(creatorType);
                MethodInfo method = type.GetMethod(creatorMethod);
                ParameterInfo[] paramInfos = method.GetParameters();
                object[] paramList = null;
                try
                {
                    paramList = ChangeParameters(paramInfos, args);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(GetAttrbuteValue(xmlNode, "name") + "出错了：" + ex);
                }
                // Invoked with a null target, so the method must be static; it receives the
                // converted params, or null when there are no args.
                ret = (Syrivel.BeTree.BtNode)method.Invoke(null, paramList);
            }
            else
            {
                System.Type type = System.Type.GetType(nodeType);
                if (type == null)
                {
                    Debug.LogError("类型:" + nodeType + "未找到");
                }
                if (args == null)
                {
                    // With no args, the public parameterless constructor is used.
                    ret = (Syrivel.BeTree.BtNode)System.Activator.CreateInstance(type);
                }
                else
                {
                    //构造函数只能用公开的
                    ConstructorInfo[] constructorInfos = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
                    if (constructorInfos.Length == 0)
                    {
                        Debug.Log("无可用的构造函数");
                    }
                    // Args are matched against the first constructor that GetConstructors returns;
                    // reflection does not define that array's order, so the result is predictable
                    // only for a type with one public constructor.
                    ParameterInfo[] paramInfos = constructorInfos[0].GetParameters();
                    object[] paramList = null;
                    try
                    {
                        // A conversion exception is logged and paramList stays null, and
                        // CreateInstance with null arguments then looks for a parameterless
                        // constructor.
                        paramList = ChangeParameters(paramInfos, args);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log(GetAttrbuteValue(xmlNode, "name") + "出错了：" + ex);
                    }
                   
                    ret = (Syrivel.BeTree.BtNode)System.Activator.CreateInstance(type,paramList);
                }
            }
        }
        else//短类型名称模式
        {
            // Example: shortClass "SequenceNode" resolves to "Syrivel.BeTree.SequenceNode".
            System.Type type = System.Type.GetType(nodeNameSpace + "."+nodeShortType);
            if (type == null)
            {
                Debug.LogError("类型:" + nodeNameSpace + "." + nodeShortType + "未找到");
            }
            // Same construction rules as the class mode; only the way the type name is formed
            // differs.
            if (args == null)
            {
                try
                {
                    ret = (Syrivel.BeTree.BtNode)System.Activator.CreateInstance(type);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(GetAttrbuteValue(xmlNode, "name") + "," + nodeShortType + ",出错了：" + ex);
                }
            }
            else
            {
                //构造函数只能用公开的
                ConstructorInfo[] constructorInfos = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
                if (constructorInfos.Length == 0)
                {
                    Debug.Log("无可用的构造函数");
                }
                ParameterInfo[] paramInfos = constructorInfos[0].GetParameters();
                object[] paramList = null;
                try
                {
                    paramList = ChangeParameters(paramInfos, args);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(GetAttrbuteValue(xmlNode, "name") + "出错了：" + ex);
                }
                ret = (Syrivel.BeTree.BtNode)System.Activator.CreateInstance(type, paramList);
            }
        }

        //结点名称(入口为名称属性设置)
        string nodeName = GetAttrbuteValue(xmlNode, "name");
        // description is what Enter prints when the tree's logging is on; a node without a name
        // keeps a null description.
        if (nodeName != null)
        {
            ret.description = nodeName;
        }

        // A precondition can only come from a static factory named by creatorClass and method on
        // the preCondition element, with its own args.
        XmlNode preNode = xmlNode.SelectSingleNode("preCondition");
        if (preNode != null)
        {
            // Reset so that the node's own params are not reused for a precondition that has none.
            args = null;
            //读命令树的参数
            argsNode = preNode.SelectSingleNode("args");
            if (argsNode != null)
            {
                XmlNodeList paramNodeList = argsNode.SelectNodes("param");
                if (paramNodeList != null && paramNodeList.Count > 0)
                {
                    args = new string[paramNodeList.Count];
                    for (int i = 0; i < args.Length; i++)
                    {
                        args[i] = paramNodeList[i].InnerText;
                    }
                }
            }


            string creatorType = GetAttrbuteValue(preNode, "creatorClass");
            string creatorMethod = GetAttrbuteValue(preNode, "method");
            if (creatorType == null && creatorMethod == null)
            {
                Debug.LogError("前提供条件未设置创建类与方法:" + GetAttrbuteValue(preNode, "name"));
            }
            System.Type type = System.Type.GetType(creatorType);
            MethodInfo method = type.GetMethod(creatorMethod);
            ParameterInfo[] paramInfos = method.GetParameters();
            object[] paramList = null;
            try
            {
                paramList = ChangeParameters(paramInfos, args);
            }
            catch (System.Exception ex)
            {
                Debug.Log(GetAttrbuteValue(xmlNode, "name") + "前提条件出错了：" + ex);
            }
            // The factory returns the check delegate; the same converted paramList is stored as
            // preArgs and passed to every later check call.
            Syrivel.BeTree.PreConditionCheckFunc pcf = (Syrivel.BeTree.PreConditionCheckFunc)method.Invoke(null, paramList);
            ret.SetPreConditionFun(pcf, paramList);

            //一个前提条件下是否反条件执行
            string reverseStr = GetAttrbuteValue(preNode, "reverse");
            // Only the exact text true, ignoring surrounding whitespace, turns on reversal; any
            // other value leaves the check as it is.
            if (reverseStr != null && reverseStr.Trim().Equals("true"))
            {
                ret.SetReversePreCondition(true);
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns null for a missing attribute, which the creation modes use to tell which attributes
    /// were set.
    /// </summary>
    private static string GetAttrbuteValue(XmlNode xmlNode, string attName)
    {
        XmlAttribute attr = xmlNode.Attributes[attName];
        if (attr != null)
        {
            return attr.Value;
        }
        return null;
    }



    /*将参数转化为未readvalue的参数,以数组形式反返回一组参数的,由参数数组的长度而定*/
    private static object[] ChangeParameters(ParameterInfo[] parameters, string[] args)
    {
        // No args gives null, which Invoke and CreateInstance treat as a call with no arguments.
        if (args == null)
        {
            return null;
        }
        // Converts args position by position to each parameter's type; when it meets an
        // array-typed parameter, that parameter takes all remaining args as one array. For
        // example, parameters (int, float[]) with args "3", "1.5", "2" give { 3, float[] { 1.5, 2
        // } }.
        object[] ret = new object[parameters.Length];
        int count = 0;
        //转换定长参数
        if (parameters != null)
        {
            for (; count < parameters.Length; count++)
            {
                // A null arg leaves its slot null. Fewer args than fixed parameters makes
                // args[count] throw, and the callers catch and log that exception.
                if (args[count] != null)
                {
                    System.Type type = parameters[count].ParameterType;
                    if (type == typeof(Vector2))
                    {
                        // Vectors are written as comma-separated components, for example "1.5,2"
                        // for a Vector2; any extra components are ignored.
                        string[] nums = args[count].Split(',');
                        Vector2 v = new Vector2(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture));
                        ret[count] = v;
                    }
                    else if (type == typeof(Vector3))
                    {
                        string[] nums = args[count].Split(',');
                        Vector3 v = new Vector3(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture), float.Parse(nums[2], CultureInfo.InvariantCulture));
                        ret[count] = v;
                    }
                    else if (type == typeof(bool))
                    {
                        ret[count] = bool.Parse(args[count]);
                    }
                    else if (type == typeof(string))
                    {
                        ret[count] = args[count];
                    }
                    else if (type == typeof(int))
                    {
                        ret[count] = int.Parse(args[count]);
                    }
                    else if (type == typeof(float))
                    {
                        ret[count] = float.Parse(args[count], CultureInfo.InvariantCulture);
                    }
                    else if (type == typeof(double))
                    {
                        ret[count] = double.Parse(args[count], CultureInfo.InvariantCulture);
                    }
                    else if (type == typeof(long))
                    {
                        ret[count] = long.Parse(args[count]);
                    }
                    else if (type.BaseType == typeof(System.Enum))
                    {
                        // Enum values are matched by member name or numeric text,
                        // case-sensitively.
                        ret[count] = System.Enum.Parse(type, args[count]);
                    }
                    else if (type.BaseType == typeof(System.Array))
                    {
                        //使用最后一个的类型作为数组的类型
                        break;
                    }
                    else
                    {
                        Debug.LogError("对命令参数类型进行转换出错,不能转换的类型:" + type);
                    }
                }
            }
            //转换数组类型
            if (count == parameters.Length - 1)
            {
                // Reached only when the loop stopped at the last parameter because it is an array,
                // so lenArr is the number of leftover args. An array parameter that is not last is
                // left null, along with every parameter after it.
                int lenArr = args.Length - count;
                System.Type type = parameters[count].ParameterType;
                if (type == typeof(Vector2[]))
                {
                    Vector2[] vectorArr = new Vector2[lenArr];
                    // Source index i maps to i - count in the new array; for example, with count
                    // 1, args[1] goes to index 0.
                    for (int i = count; i < args.Length; i++)
                    {
                        string[] nums = args[i].Split(',');
                        Vector2 v = new Vector2(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture));
                        vectorArr[i - count] = v;
                    }
                    ret[count] = vectorArr;
                }
                else if (type == typeof(Vector3[]))
                {
                    Vector3[] vectorArr = new Vector3[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        string[] nums = args[i].Split(',');
                        Vector3 v = new Vector3(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture), float.Parse(nums[2], CultureInfo.InvariantCulture));
                        vectorArr[i - count] = v;
                    }
                    ret[count] = vectorArr;
                }
                else if (type == typeof(bool[]))
                {
                    bool[] boolArr = new bool[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        boolArr[i - count] = bool.Parse(args[i]);
                    }
                    ret[count] = boolArr;
                }
                else if (type == typeof(string[]))
                {
                    string[] strArr = new string[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        strArr[i - count] = args[i];
                    }
                    ret[count] = strArr;
                }
                else if (type == typeof(int[]))
                {
                    int[] intArr = new int[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        intArr[i - count] = int.Parse(args[i]);
                    }
                    ret[count] = intArr;
                }
                else if (type == typeof(float[]))
                {
                    float[] floatArr = new float[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        floatArr[i - count] = float.Parse(args[i], CultureInfo.InvariantCulture);
                    }
                    ret[count] = floatArr;
                }
                else if (type == typeof(double[]))
                {
                    double[] doubleArr = new double[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        doubleArr[i - count] = double.Parse(args[i], CultureInfo.InvariantCulture);
                    }
                    ret[count] = doubleArr;
                }
                else if (type == typeof(long[]))
                {
                    long[] longArr = new long[lenArr];
                    for (int i = count; i < args.Length; i++)
                    {
                        longArr[i - count] = long.Parse(args[i]);
                    }
                    ret[count] = longArr;
                }
                else
                {
                    Debug.LogError("对命令参数类型进行转换出错,不能转换的数组类型:" + type);
                }
            }
        }
        return ret;
    }
}
