using System;
using System.Collections.Concurrent;
namespace DoWhatPlc
{
    /// <summary>
    /// 一个actuator对应一个OP和一套PLC
    /// </summary>
    public class EngineValue
    {
        /// <summary>
        /// 工序代号
        /// </summary>
        public string OpName
        { get; set; }
        //发动机编号
        public string EngineID
        { get; set; }

        /// <summary>
        /// 同PalletInfo="80.0_10002.01.03_0_2014-08-26 15:30:308";  占位长+工序及属性+机型代号+入栈时间
        /// </summary>
        public string EngineType
        { get; set; }
        /// <summary>
        /// 机型id
        /// </summary>
        public int EngineTypeID
        { get; set; }
        /// <summary>
        /// 所在工位号
        /// </summary>
        public int PalletCode
        { get; set; }
        /// <summary>
        /// 流程代号
        /// </summary>
        public int ProcessCode
        { get; set; }
        /// <summary>
        /// 0初始状态  非0 发动机类型  用自动生成的TagID匹配
        /// </summary>
        public int PartPalletCode
        { get; set; }
        /// <summary>
        /// 工位信息  不用处理，原封不动的传递给IP-
        /// </summary>
        public string PalletInfo
        { get; set; }
        /// <summary>
        /// 返修件状态-PLC使用
        /// </summary>
        public int RepairPartStatusPLC
        { get; set; }
        /// <summary>
        /// 0数据被OP读出，1数据被IP自动读出，10数据被IP手动读出，100手动读完
        /// </summary>
        public int QualityMask { get; set; }

        /// <summary>
        /// 新增：制造指令单 20150616
        /// </summary>
        public string OrderForm
        { get; set; }
    }

    /// <summary>
    /// PLC程序标签-IP和OP均通用的
    /// </summary>
    public class DoWhat
    {
        /// <summary>
        /// 按TagID读取PLC标签对应的唯一值,该方法是读model-WPF数据
        /// </summary>
        public const string ReadPLC_TagID = "ReadPLC_TagID";
        /// <summary>
        /// 按TagID写入PLC标签对应的唯一值,该方法是写model-WPF数据
        /// </summary>
        public const string WritePLC_TagID = "WritePLC_TagID";
        /// <summary>
        /// 按TagID与TypeCodeID读取PLC标签对应的唯一值 该方法是读model-WPF数据
        /// </summary>
        public const string ReadPLC_TagTypeCodeID = "ReadPLC_TagTypeCodeID";
        /// <summary>
        /// 按TagID与TypeCodeID写入PLC标签对应的唯一值 该方法是写model-WPF数据
        /// </summary>
        public const string WritePLC_TagTypeCodeID = "WritePLC_TagTypeCodeID";
        /// <summary>
        /// 读写功能命令接口
        /// </summary>
        public const string ReadPLC_Cmd = "ReadPLC_Cmd";
        /// <summary>
        /// 读写功能命令接口
        /// </summary>
        public const string WritePLC_Cmd = "WritePLC_Cmd";
        /// <summary>
        /// 按TagID和数量读取PLC数据块标签对应的多个值,该方法是读model-WPF数据
        /// </summary>
        public const string ReadPLC_GroupData = "ReadPLC_GroupData";
        /// <summary>
        /// 按TagID和数量读取PLC数据块标签对应的多个值,该方法是读model-WPF数据,备份,不常用
        /// </summary>
        public const string ReadPLC_GroupMonitor = "ReadPLC_GroupMonitor";
        /// <summary>
        /// 读取上料点PLC全部标签
        /// </summary>
        public const string ReadPLC_IpTag = "ReadPLC_IpTag";
        /// <summary>
        /// 读取上料点PLC、标签监控状态Monitor=1结果
        /// </summary>
        public const string ReadPLC_IpMonitorTag = "ReadPLC_IpMonitorTag";
        /// <summary>
        /// 按时间规定，读制冷加工质量数据(第二种机型改造新增，100.0方法)
        /// </summary>
        public const string ReadQualityDataList = "ReadQualityDataList";
        /// <summary>
        /// 读OP的标签组
        /// </summary>
        public const string ReadByteData_Op = "ReadByteData_Op";
        /// <summary>
        /// 读Ip的标签组
        /// </summary>
        public const string ReadByteData_Ip = "ReadByteData_Ip";
        /// <summary>
        /// 写OP的标签
        /// </summary>
        public const string WritePLC_Bytes_Op = "WritePLC_Bytes_Op";
        /// <summary>
        /// 写Ip的标签
        /// </summary>
        public const string WritePLC_Bytes_Ip = "WritePLC_Bytes_Ip";
        /// <summary>
        /// 读取上料点PLC全部标签
        /// </summary>
        public const string IpAllTag = "IpAllTag";
        /// <summary>
        /// 读取上料点PLC、标签监控状态Monitor=1
        /// </summary>
        public const string IpMonitorTag = "IpMonitorTag";

        /// <summary>
        /// 操作PLC一段连续空间地址NEW！！
        /// </summary>
        public const string RegionRead = "RegionRead";
        /// <summary>
        /// 操作PLC一段连续空间地址，读NEW！！
        /// </summary>
        public const string ReadBytes = "ReadBytes";

        /// <summary>
        /// 操作PLC一段连续空间地址，写NEW！！
        /// </summary>
        public const string WriteBytes = "WriteBytes";
    }

    /// <summary>
    /// 返回类型值
    /// </summary>
    public class ReturnValueString
    {
        /// <summary>
        /// 返回类型值ID
        /// </summary>
        public string TagID
        { set; get; }
        /// <summary>
        /// 数据返回结果(必须为字符串格式)
        /// </summary>
        public string TagValue
        { set; get; }
        /// <summary>
        /// 返回数据类型
        /// </summary>
        public string ValueType
        { set; get; }
        /// <summary>
        /// OP站点名称
        /// </summary>
        public string OpName
        { set; get; }
        /// <summary>
        /// 返回信息时间戳
        /// </summary>
        public string TimeStamp
        { set; get; }
        /// <summary>
        /// 区分同ID不同IP的唯一值
        /// </summary>
        public string TagTypeCodeID
        { set; get; }

        /// <summary>
        /// 生成一个省事的记录
        /// </summary>
        /// <param name="tagID">记录标签组ID</param>
        /// <param name="tagValue">记录值</param>
        /// <param name="opName">OpName</param>
        /// <param name="tagTypeCodeID">实际是每个ip唯一值</param>
        public ReturnValueString(string tagID, object tagValue, string opName = "", string tagTypeCodeID = "")
        {
            TagTypeCodeID = tagTypeCodeID;
            // A null tagValue throws here before any property is set. ValueType takes the runtime
            // type name (Int32, Boolean, Single, String, DateTime), which GetTypeValue takes as well
            // as the C# keyword.
            TagValue = tagValue.ToString();
            ValueType = tagValue.GetType().Name;
            TagID = tagID;
            OpName = opName;
            TimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff");
        }
        /// <summary>
        /// All fields are passed through unchanged, so the string TimeStamp is parsed back and the
        /// value is converted using the stored ValueType name.
        /// </summary>
        public ReturnValueObject ReturnValueToObject()
        {
            ReturnValueObject pVele = new ReturnValueObject(TagID, TagValue, OpName, TagTypeCodeID, ValueType, TimeStamp);
            return pVele;
        }
    }

    /// <summary>
    /// 返回类型值
    /// </summary>
    public class ReturnValueObject
    {
        /// <summary>
        /// 返回类型值ID
        /// </summary>
        public string TagID
        { set; get; }
        /// <summary>
        /// 返回对象值
        /// </summary>
        public object TagValue
        { set; get; }
        /// <summary>
        /// 返回数据类型
        /// </summary>
        public string ValueType
        { set; get; }
        /// <summary>
        /// OP站点名称
        /// </summary>
        public string OpName
        { set; get; }
        /// <summary>
        /// 返回信息时间戳
        /// </summary>
        public DateTime TimeStamp
        { set; get; }
        /// <summary>
        /// 区分同ID不同IP的唯一值
        /// </summary>
        public string TagTypeCodeID
        { set; get; }
        public ReturnValueObject(string tagID, string tagValue, string opName = "", string tagTypeCodeID = "", string valueType = "", string timeStamp = "")
        {
            // The value is converted before anything else, so a null valueType or a TagValue that
            // does not parse as that type throws out of the constructor and no object is built.
            // With the default empty valueType the value stays a string.
            TagValue = GetTypeValue(valueType, tagValue);
            ValueType = valueType;
            TagID = tagID;
            OpName = opName;
            try
            {
                // ReturnValueString's form is read first; an empty or unparsable string falls to the
                // local time of the receiving side.
                TimeStamp = DateTime.TryParseExact(timeStamp, "yyyy-MM-dd HH:mm:ss fff", null, System.Globalization.DateTimeStyles.None, out DateTime sent) ? sent : Convert.ToDateTime(timeStamp);
            }
            catch
            {
                TimeStamp = DateTime.Now;
            }
            TagTypeCodeID = tagTypeCodeID;
        }
        public ReturnValueString ReturnValueToString()
        {
            // ValueType is taken again from the runtime type of TagValue; the TimeStamp is this
            // object's.
            ReturnValueString pVele = new ReturnValueString(TagID, TagValue, OpName, TagTypeCodeID);
            pVele.TimeStamp = TimeStamp.ToString("yyyy-MM-dd HH:mm:ss fff");
            return pVele;
        }
        /// <summary>
        /// 对返回参数类型进行转换
        /// </summary>
        /// <param name="type"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        public static object GetTypeValue(string type, string tagValue)
        {
            // The match is case-insensitive and takes both the keyword spellings and the runtime
            // names that ReturnValueString stores ("Int32", "Boolean", "Single", ...). A null type
            // throws.
            switch (type.ToLower())
            {
                case "bool":
                case "boolean":
                    return Convert.ToBoolean(tagValue);
                case "byte":
                    return Convert.ToByte(tagValue);
                case "sbyte":
                    return Convert.ToSByte(tagValue);
                case "char":
                    return Convert.ToChar(tagValue);
                case "decimal":
                    // The numeric and date conversions use the current culture, so a decimal
                    // separator or date format that differs between sender and receiver makes this
                    // throw a FormatException. An out-of-range value throws an OverflowException,
                    // for example "300" as byte.
                    return Convert.ToDecimal(tagValue);
                case "double":
                    return Convert.ToDouble(tagValue);
                case "float":
                case "single":
                    return Convert.ToSingle(tagValue);
                case "int":
                case "int32":
                    return Convert.ToInt32(tagValue);
                case "uint":
                case "uint32":
                    return Convert.ToUInt32(tagValue);
                case "long":
                case "int64":
                    return Convert.ToInt64(tagValue);
                case "ulong":
                case "uint64":
                    return Convert.ToUInt64(tagValue);
                case "object":
                    return tagValue;
                case "short":
                case "int16":
                    return Convert.ToInt16(tagValue);
                case "ushort":
                case "uint16":
                    return Convert.ToUInt16(tagValue);
                case "string":
                    return tagValue;
                case "date":
                case "datetime":
                    return Convert.ToDateTime(tagValue);
                // A guid, an object or an unknown type name is returned as the raw string without
                // parsing.
                case "guid":
                    return tagValue;
                default:
                    return tagValue;
            }
        }
    }
}
