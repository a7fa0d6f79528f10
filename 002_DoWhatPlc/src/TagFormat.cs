using System;

namespace DoWhatPlc
{
    /// <summary>
    /// TagFormat is a struct, so assigning it, passing it, or reading it from a list or dictionary
    /// gives a copy. Changing TagValue, TagValueBefore, TimeStamp or TagQuality on that copy leaves
    /// the stored entry unchanged, and the changed copy has to be written back. In a default
    /// instance every string and object field is null and every number is 0. TagValue and
    /// TagValueBefore are boxed objects, so comparing them with == compares references. Equals has
    /// to be used to tell whether a value changed. TagDbAndStartAdr holds text such as "(0,0)" or
    /// "(0,0,8,String)" and is not parsed here. TagType and TagTypeID are independent fields that
    /// nothing here keeps in step.
    /// </summary>
    public struct TagFormat
    {
        /// <summary>
        /// 唯一row数据ID
        /// </summary>
        public string TagID;
        /// <summary>
        /// 标签名称
        /// </summary>
        public string TagName;
        /// <summary>
        /// 设备站点名: Table_DataUsedIP.OP
        /// </summary>
        public string OpName;
        /// <summary>
        /// 来源标签类: plc，opc，sql，vnc
        /// </summary>
        public string DataSources;
        /// <summary>
        /// Ip地址
        /// </summary>
        public string IP;
        /// <summary>
        /// OpcIP与端口:Table_OpcIp_Port
        /// </summary>
        public string OpcIpPort;
        /// <summary>
        /// 标签组归类ID
        /// </summary>
        public string Group;
        /// <summary>
        /// 监控周期
        /// </summary>
        public string MonitorInterval;
        /// <summary>
        /// 标签地址，db块和起始地址格式(0,0)(0,0,8,String)
        /// </summary>
        public string TagDbAndStartAdr;
        /// <summary>
        /// 写标签地址，Tag_StartAdr_Write_DB块和起始地址格式(0,0)
        /// </summary>
        public string TagDbAndStartAdrWrite;
        /// <summary>
        /// 实际连接开放脚本
        /// </summary>
        public string TagOPCAdrStr;
        /// <summary>
        /// 标签长度
        /// </summary>
        public int Index;
        /// <summary>
        /// 标签长度
        /// </summary>
        public int Length;
        /// <summary>
        /// 位地址
        /// </summary>
        public int BitIndex;
        /// <summary>
        /// IndexBytes
        /// </summary>
        public int IndexBytes;
        /// <summary>
        /// 相对地址
        /// </summary>
        public int AbsAddrDiff;
        /// <summary>
        /// 标签类型ID: bool,byte,sbyte,char,decimal,double,float,int...etc
        /// </summary>
        public int TagTypeID;
        /// <summary>
        /// ID对应的类型结果 int32,int16,uint...etc
        /// </summary>
        public string TagType;
        /// <summary>
        /// 显示自己使用的类型ID
        /// </summary>
        public int TagTypeCodeID;
        /// <summary>
        /// 标签值
        /// </summary>
        public object TagValue;
        /// <summary>
        /// 多次标签值一样时则取消对numQualityData的赋值，提高效率
        /// </summary>
        public int IsMonitor;
        /// <summary>
        /// 标签值上次记录时间TimeStamp
        /// </summary>
        public DateTime TimeStamp;
        /// <summary>
        /// 标签质量1为有效 非1为无效标签
        /// </summary>
        public string TagQuality;
        /// <summary>
        /// 类似工位信息 表示相同工序群
        /// </summary>
        public string ShaftID;
        /// <summary>
        /// 数据名称
        /// </summary>
        public string ItemName;
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit;
        /// <summary>
        /// 上限
        /// </summary>
        public string TagValueUp;
        /// <summary>
        /// 下限
        /// </summary>
        public string TagValueDown;
        /// <summary>
        /// 正常值
        /// </summary>
        public string TagValeNormal;
        /// <summary>
        /// IsGoodBad
        /// </summary>
        public string IsGoodBad;
        /// <summary>
        /// 排序编号，对label可视化排序Orderby
        /// </summary>
        public string TagOrderBy;
        /// <summary>
        /// 同一设备标签排序 TagItemOrderBy
        /// </summary>
        public string TagItemOrderBy;
        /// <summary>
        /// 是否写入数据库 0不写 1写
        /// </summary>
        public int IsSaveToSql;
        /// <summary>
        /// 是否使用websocket 0不写 1监控
        /// </summary>
        public int IsWebSocket;
        /// <summary>
        /// 板卡ip连接取值成功后，第一次取值数据是否有效 0有效 1无效
        /// </summary>
        public int IsFirstValue;
        /// <summary>
        /// 标签属性是扫描或又变立即扫描
        /// 0变化立即扫描 1时间选定扫描
        /// </summary>
        public int TagProperty;
        /// <summary>
        /// 实时保持时间设定
        /// </summary>
        public int TagKeepTime;
        /// <summary>
        /// 上次值，为了比较是否改变了
        /// </summary>
        public object TagValueBefore;
    }
}
