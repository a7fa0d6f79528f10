namespace DalmeVex
{
    /// <summary>
    /// 模型属性类
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    /// <typeparam name="T4"></typeparam>
    /// <typeparam name="T5"></typeparam>
    /// <typeparam name="T9"></typeparam>
    /// <typeparam name="T10"></typeparam>
    /// <typeparam name="T11"></typeparam>
    /// <typeparam name="T12"></typeparam>
    /// <typeparam name="T13"></typeparam>
    /// <typeparam name="T14"></typeparam>
    /// <typeparam name="T15"></typeparam>
    /// <typeparam name="T16"></typeparam>
    /// <typeparam name="T17"></typeparam>
    /// <typeparam name="T18"></typeparam>
    /// <typeparam name="T19"></typeparam>
    public class ModelAttribute<T1, T2, T3, T4, T5, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19> : OperateResult
    {
        /// <summary>
        /// 模型唯一标识
        /// </summary>
        public T1 ModelCode { get; set; }

        /// <summary>
        /// 模型类型编码
        /// </summary>
        public T2 ModelTypeCode { get; set; }

        /// <summary>
        /// 模型名称
        /// </summary>
        public T3 ModelName { get; set; }

        /// <summary>
        /// 装置类型编码
        /// </summary>
        public T4 DeviceTypeCode { get; set; }

        /// <summary>
        /// 装置类型名称
        /// </summary>
        public T5 DeviceTypeName { get; set; }

        /// <summary>
        /// 是否可以含有子集
        /// </summary>
        public T9 IsParentNode { get; set; }

        /// <summary>
        /// 隶属父类模块
        /// </summary>
        public T10 Subjection { get; set; }

        /// <summary>
        /// 数据来源
        /// </summary>
        public T11 DataSource { get; set; }

        /// <summary>
        /// x初始坐标
        /// </summary>
        public T12 InitX { get; set; }

        /// <summary>
        /// y初始坐标
        /// </summary>
        public T13 InitY { get; set; }

        /// <summary>
        /// z初始坐标
        /// </summary>
        public T14 InitZ { get; set; }

        /// <summary>
        /// x的旋转角
        /// </summary>
        public T15 InitRX { get; set; }

        /// <summary>
        /// y的旋转角
        /// </summary>
        public T16 InitRY { get; set; }

        /// <summary>
        /// z的旋转角
        /// </summary>
        public T17 InitRZ { get; set; }

        /// <summary>
        /// 渲染进度
        /// </summary>
        public T18 ProgressNum { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public T19 Visible { get; set; }
    }

    /// <summary>
    /// 模型名称和渲染进度以及可显示状态
    /// </summary>
    public class ModelNameData
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="modelName">模型名称</param>
        /// <param name="progressNum">渲染进度显示--0-100(0未渲染，100已加载)</param>
        /// <param name="visible">是否显示 0-隐藏模式，1-显示模式</param>
        public ModelNameData(string modelName,double progressNum, int visible)
        {
            // The constructor copies its arguments without checking them, so a progress outside 0
            // to 100 or a visibility other than 0 or 1 is stored as given.
            this.ModelName = modelName;
            // Progress is a double, so a partial load such as 37.5 is kept without rounding; 0
            // means not yet rendered and 100 means loaded.
            this.ProgressNum = progressNum;
            // Visibility is an int rather than a bool: 0 hides the model and 1 shows it, and any
            // other value is kept as given.
            this.Visible = visible;
        }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string ModelName
        {
            // The setter is public, so the name can be changed after construction by any holder of
            // the instance.
            get; set;
        }

        /// <summary>
        /// 渲染进度显示--0-100(0未渲染，100已加载)
        /// </summary>
        public double ProgressNum
        {
            // Each setter is public, so callers can move progress after construction without
            // passing through the constructor.
            get; set;
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public int Visible
        {
            get; set;
        }
    }

    /// <summary>
    /// 模型是否可显示状态信息
    /// </summary>
    public class ModelNameVisible
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="modelCode">模型编号</param>
        /// <param name="modelTypeCode">模型类型号</param>
        /// <param name="modelName">模型名称</param>
        /// <param name="visible">是否可显示</param>
        public ModelNameVisible(int modelCode,int modelTypeCode,string modelName,int visible)
        {
            // The model code and type code are plain ints here, while ModelAttribute leaves their
            // types open, so a value copied across must fit in an int.
            this.ModelCode = modelCode;
            this.ModelTypeCode = modelTypeCode;
            this.ModelName = modelName;
            // Visible uses the same int encoding as ModelNameData, so the two types can carry a
            // model's visibility without conversion.
            this.Visible = visible;
        }

        /// <summary>
        /// 模型编号
        /// </summary>
        public int ModelCode
        {
            // A new instance built with the default of zero cannot be told apart from a model
            // whose code really is 0.
            get; set;
        }

        /// <summary>
        /// 模型类型编号
        /// </summary>
        public int ModelTypeCode
        {
            get; set;
        }

        /// <summary>
        /// 模型名字
        /// </summary>
        public string ModelName
        {
            get; set;
        }

        /// <summary>
        /// 是否可显示
        /// </summary>
        public int Visible
        {
            get; set;
        }
    }

    /// <summary>
    /// 模型动画数据
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class FrameD<T1, T2>
    {
        /// <summary>
        /// 动画跳转起始帧
        /// </summary>
        public T1 StartFrame { get; set; }

        /// <summary>
        /// 数据结构为一级数组
        /// </summary>
        public T2 Data { get; set; }
    }

    /// <summary>
    /// This type holds a fixed int code, a name and double position and rotation, with the same 0
    /// and 1 visibility encoding as the other types.
    /// </summary>
    public class ModelInfo
    {
        /// <summary>
        /// 模型代号
        /// </summary>
        public int ModelCode { get; set; }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 是否显示 0：隐藏模式  1：显示模式
        /// </summary>
        public int Visible { get; set; }

        /// <summary>
        /// x轴坐标位置
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// y轴坐标位置
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// z轴坐标位置
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// x轴的旋转角
        /// </summary>
        public double RX { get; set; }

        /// <summary>
        /// y轴的旋转角
        /// </summary>
        public double RY { get; set; }

        /// <summary>
        /// z轴的旋转角
        /// </summary>
        public double RZ { get; set; }
    }
}
