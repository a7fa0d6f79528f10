/*
 * A plain record with no logic: an index, a model code and name, and two sets of six doubles.
 */
namespace DalmeVex
{
    public class CurrPostion
    {
        public int Index;
        public int ModelCode;
        public string ModelName;
        public double X;
        public double Y;
        public double Z;
        public double RX;
        public double RY;
        public double RZ;
        /// <summary>
        /// The _Base fields are separate storage, so assigning X through RZ leaves them unchanged.
        /// </summary>
        public double X_Base;
        public double Y_Base;
        public double Z_Base;
        public double RX_Base;
        public double RY_Base;
        public double RZ_Base;
    }
}
