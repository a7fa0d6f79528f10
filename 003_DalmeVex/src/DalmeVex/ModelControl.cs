/*
 * Turns motion targets and recorded path data into text frames for one model instance and sends
 * them, either as prebuilt lists or by interpolating as it plays. The builder methods step
 * linearly from a start pose to an end pose, every dataSendInterval (or frameValue) milliseconds,
 * and format each step with one of the GetSendStr, GetPlayDataStr or GetRobotJoint layouts. Most
 * layouts embed the prefix, header, type, owner and model code given at construction. SendTo sends
 * each frame either to a browser callback or to the local and optional cloud clients, chosen by
 * the playCefType config value. PlayData and the DirectPlay loops pace frames with Thread.Sleep
 * and share the playIndex cursor and the flagFlag gate, so Play must be called before any frame
 * goes out, and Suspend, End and ReSet steer whichever loop is running. Some builders also move
 * the Curr_* pose or the realTime clock, so the order of calls changes later output.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ConLink.Enthernet;
using ConLink;

#endregion

namespace DalmeVex
{
    public class ModelControl
    {
        /// <summary>
        /// Running millisecond total that GetPlayDataStr advances by frameValue on each call.
        /// Nothing in this class resets it, so timestamps keep growing across separate lists built
        /// by the same instance.
        /// </summary>
        private int realTime;
        /// <summary>
        /// Within this class these starting offsets are read only by DirectPlayCurr.
        /// </summary>
        public double Init_X = 0, Init_Y = 0 , Init_Z = 0,  Init_RX =0, Init_RY = 0, Init_RZ = 0;

        /// <summary>
        /// Current pose, held in the caller's units before UnitConverter is applied. Relative
        /// GeneratePlayData and DirectPlay start from it, and GetFreeDomList and DirectPlayCurr
        /// advance it step by step as they generate frames.
        /// </summary>
        public double Curr_X;
        public double Curr_Y;
        public double Curr_Z;
        public double Curr_RX;
        public double Curr_RY;
        public double Curr_RZ;

        /// <summary>
        /// Last target pose, recorded when DirectPlay, DirectPlayCurr, GeneratePlayData with
        /// frameValue or GeneratePlayDataP finish. DirectPlayRobot_Rad reuses these six fields for
        /// its six joint targets, so they do not always hold Cartesian values.
        /// </summary>
        public double End_X;
        public double End_Y;
        public double End_Z;
        public double End_RX;
        public double End_RY;
        public double End_RZ;

        /// <summary>
        ///     本地客户端
        /// </summary>
        private NetComplexClient client_Local;

        /// <summary>
        ///     云端客户端
        /// </summary>
        private NetComplexClient client_Cloud;

        /// <summary>
        ///     数据标识头
        /// </summary>
        private readonly string dataPrefix;

        /// <summary>
        ///     对象标识头
        /// </summary>
        private string dataObjectHeader;

        /// <summary>
        ///     数据播放间隔
        /// </summary>
        private int dataSendInterval;

        /// <summary>
        ///     数据类型标识头
        /// </summary>
        private string dataType;

        /// <summary>
        ///     归属客户端
        /// </summary>
        private int ownerClient;

        /// <summary>
        ///     执行器实例默认ID
        /// </summary>
        private int selfCode;

        /// <summary>
        /// Only stores its arguments. clientLocal must be non-null when playCefType is "0", because
        /// SendTo calls it without a check; clientCloud may be null to send locally only.
        /// sendInterval divides usageTime in the DirectPlay loops and GetFreeDomList, so zero makes
        /// them throw DivideByZeroException.
        /// </summary>
        public ModelControl(NetComplexClient clientLocal, NetComplexClient clientCloud, String prefix, String objectHeader,
            int sendInterval, String type, int subjection, int modelCode)
        {
            client_Local = clientLocal;
            client_Cloud = clientCloud;
            dataPrefix = prefix;
            dataObjectHeader = objectHeader;
            dataSendInterval = sendInterval;
            dataType = type;
            ownerClient = subjection;
            selfCode = modelCode;
        }

        /// <summary>
        ///     路径生成
        /// </summary>
        /// <param name="x_L">x相对位移</param>
        /// <param name="y_L">y相对位移</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePlayData(double x_L, double y_L, double z_L, double rx_A, double ry_A, double rz_A,
            int usageTime)
        {
            // Relative move: the end pose is Curr_* plus each offset, and GetFreeDomList both
            // builds the list and leaves Curr_* on the last interpolated step. Example: Curr_X 0,
            // x_L 100, usageTime 1000 and interval 100 give X frames 0, 10, ..., 90 and a closing
            // 100, with Curr_X ending at 90.
            return GetFreeDomList(Curr_X, Curr_Y, Curr_Z, Curr_RX, Curr_RY, Curr_RZ, Curr_X + x_L, Curr_Y + y_L,
                Curr_Z + z_L, Curr_RX + rx_A, Curr_RY + ry_A, Curr_RZ + rz_A, usageTime);
        }

        /// <summary>
        /// Prefixes each raw string with dataPrefix and adds nothing else. A List&lt;string&gt;
        /// argument binds to the IList overload below, which does the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePlayData(IEnumerable<string> sourceData)
        {
            IList<string> retValue = new List<string>();
            foreach (string s in sourceData)
                retValue.Add(GetSendStr(s));
            return retValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePlayData(IList<string> sourceData)
        {
            IList<string> retValue = new List<string>();
            foreach (string s in sourceData)
                retValue.Add(GetSendStr(s));
            return retValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePdpsPlayData(IEnumerable<string> sourceData)
        {
            IList<string> retValue = new List<string>();
            List<List<double>> cache = new List<List<double>>();

            foreach (string item in sourceData)
            {
                List<double> listItem = new List<double>();
                string[] itemArray = item.Split('\t');

                foreach (string arrayItem in itemArray)
                {
                    listItem.Add(Convert.ToDouble(arrayItem.Split(',')[1].Trim()));
                }

                cache.Add(listItem);
            }

            // An empty source throws here, and fewer than six lines, or a line shorter than the
            // first, throws in the loop below.
            int count = cache[0].Count;
            for (int i = 0; i < count; i++)
            {
                double x = cache[0][i];
                double y = cache[1][i];
                double z = cache[2][i];
                double rx = cache[3][i];
                double ry = cache[4][i];
                double rz = cache[5][i];
                retValue.Add(GetSendStr(x, y, z, rx, ry, rz));
            }
            return retValue;
        }

        /// <summary>
        /// Uses the same axis-per-line parsing as GeneratePdpsPlayData, but each column becomes an
        /// "A,R,...,F" joint frame from GetRobotJoint, with no dataPrefix or header fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePdpsPlayData_NoHead(IEnumerable<string> sourceData)
        {
            IList<string> retValue = new List<string>();
            List<List<double>> cache = new List<List<double>>();

            foreach (string item in sourceData)
            {
                List<double> listItem = new List<double>();
                string[] itemArray = item.Split('\t');

                foreach (string arrayItem in itemArray)
                {
                    listItem.Add(Convert.ToDouble(arrayItem.Split(',')[1].Trim()));
                }

                cache.Add(listItem);
            }

            int count = cache[0].Count;
            for (int i = 0; i < count; i++)
                retValue.Add(GetRobotJoint(new[]
                {cache[0][i], cache[1][i], cache[2][i], cache[3][i], cache[4][i], cache[5][i]}));
            return retValue;
        }

        /// <summary>
        /// Each record's fourth '|' field carries the joints, separated by '&amp;', and each record
        /// yields exactly one GetRobotJoint frame. Example:
        /// "a|b|c|10&amp;20&amp;&amp;30&amp;40&amp;50" has five '&amp;' and gives 10, 20, 0, 30,
        /// 40, 50, while "a|b|c|10&amp;20" gives all zeros. A record with fewer than three '|'
        /// throws on the split.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GenerateConnServerPlayData_NoHead(IEnumerable<string> sourceData)
        {
            IList<string> retValue = new List<string>();

            foreach (string item in sourceData)
            {
                double[] cacheD = new double[6] {0, 0, 0, 0, 0, 0};
                string cacheStr = item.Split('|')[3];

                // This counts the '&' separators. Only 5 or 6 (six values, with or without a
                // trailing '&') gets parsed; otherwise the frame is sent as all zeros.
                int sIndex = cacheStr.Count(p => p == '&');

                if (sIndex == 5 || sIndex == 6)
                {
                    string[] itemArray = cacheStr.Split('&');

                    // With six '&', the seventh piece after the trailing separator is ignored,
                    // since only indices 0 to 5 are read.
                    for (int i = 0; i < 6; i++)
                    {
                        string arrayItem = itemArray[i].Trim();
                        // Empty joint slots stay at 0.
                        if (arrayItem.Length > 0)
                        {
                            cacheD[i] = Convert.ToDouble(itemArray[i].Trim());
                        }
                    }
                }

                retValue.Add(GetRobotJoint(cacheD));
            }

            return retValue;
        }

        /// <summary>
        /// Uses the '?' layout of GetFramesSendStr, then strips every ';' from the whole frame,
        /// including any in the prefix and header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GenerateFramesPlayData(IList<string> sourceData)
        {
            IList<string> retValue = new List<string>();
            foreach (string s in sourceData)
                retValue.Add(GetFramesSendStr(s).Replace(";", ""));
            return retValue;
        }

        /// <summary>
        ///     开始播放路径
        /// </summary>
        /// <param name="sendList">路径数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayData(IList<string> sendList)
        {
            // Kept so End can move the cursor past this list's last frame.
            playingList = sendList;
            // The loop runs as a separate task and this method returns at once. It sends only
            // while flagFlag is true but still sleeps dataSendInterval on each pass, so Suspend
            // holds position without ending the task. Playback starts from the current playIndex,
            // not from zero, so a cursor left non-zero by another method carries over.
            Task task = new Task(delegate
            {
                while (playIndex <= sendList.Count - 1)
                {
                    if (flagFlag)
                    {
                        string sdC = sendList[playIndex];
                        SendTo(sdC);
                        playIndex++;
                        // The reported index is the one-based count of frames sent so far, for
                        // example 1 after the first frame, passed along with the frame text.
                        _currRunInfoEvent?.Invoke(playIndex, sdC);
                    }
                    Thread.Sleep(dataSendInterval);
                }
                // Resets the cursor so the next PlayData or DirectPlay call starts from the first
                // frame.
                playIndex = 0;
            });
            task.Start();
        }

        /// <summary>
        ///     播放
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Play()
        {
            // flagFlag starts false, so nothing is sent until this is called, whether playback was
            // started by PlayData or by one of the DirectPlay loops.
            flagFlag = true;
        }

        /// <summary>
        ///     暂停
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Suspend()
        {
            flagFlag = false;
        }

        /// <summary>
        ///     结束
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void End()
        {
            // Moves the cursor past the last frame, so the PlayData loop exits on its next check
            // and resets playIndex to 0. PlayData must have run first, because playingList is null
            // until then.
            playIndex = playingList.Count;
        }

        /// <summary>
        ///     重置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReSet()
        {
            // Rewinds the shared cursor. Under PlayData the next frame sent is the list's first.
            // In the interpolating loops the step count restarts, so more steps follow from the
            // pose already reached.
            playIndex = 0;
        }

        /// <summary>
        ///     发送
        /// </summary>
        /// <param name="msg"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendTo(string msg)
        {
            // Mode "1" passes only the fourth '?'-separated segment of the frame to the global
            // browser callback, and only if one is set. Mode "0" sends the whole frame under
            // handle 1 to the local client and, when present, to the cloud client. Any other value
            // sends nothing.
            if (ModelManagement.dc_Config["playCefType"] == "1")
            {
                if (!Global.GlobalVar.CefSend_IsNull())
                    Global.GlobalVar.CefSend(msg.Split('?')[3]);
            }
            if (ModelManagement.dc_Config["playCefType"] == "0")
            {
                client_Local.Send((NetHandle)1, msg);
                if (client_Cloud != null)
                    client_Cloud.Send((NetHandle)1, msg);
            }
        }

        #region Frames Json 转换方式

        /// <summary>
        /// The frame is dataPrefix followed by a JSON object naming the model, its numeric code and
        /// a floatArray of X, Y, Z and Head. The values are written as given, with no unit
        /// conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetJson(double x, double y, double z, double h)
        {
            return dataPrefix + "{\"modelName\":\"" + dataObjectHeader + "\",\"modelCode\":" + selfCode +
                   ",\"floatArray\":{\"X\":" + x + ",\"Y\":" + y + ",\"Z\":" + z + ",\"Head\":" + h + "}}";
        }

        /// <summary>
        /// Six-value variant with RX, RY and RZ in place of Head, also without unit conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetJson(double x, double y, double z, double rx, double ry, double rz)
        {
            return dataPrefix + "{\"modelName\":\"" + dataObjectHeader + "\",\"modelCode\":" + selfCode +
                   ",\"floatArray\":{\"X\":" + x + ",\"Y\":" + y + ",\"Z\":" + z + ",\"RX\":" + rx + ",\"RY\":" + ry +
                   ",\"RZ\":" + rz + "}}";
        }

        #endregion

        #region OldJson

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr(string content)
        {
            return dataPrefix + content;
        }

        /// <summary>
        /// Uses the same pipe header as the six-value GetSendStr, followed by the caller's content
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Lazy(string content)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" + content;
        }

        /// <summary>
        /// Uses '?' between header and content, the separator that SendTo splits on in mode "1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFramesSendStr(string content)
        {
            return dataPrefix + dataObjectHeader + "?" + content;
        }

        /// <summary>
        /// realTime is advanced before it is formatted, so the first frame already carries one
        /// frameValue. Example: frameValue 40 gives T values 0.04, 0.08 and 0.12 on three calls.
        /// Positions go through MMToM and angles through AngleToRad, and no dataPrefix is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPlayDataStr(int frameValue, double x, double y, double z, double rx, double ry, double rz)
        {
            return "P,T," + ((realTime += frameValue)/1000f) + ",N," + selfCode + ",O,"
                   + UnitConverter.MMToM(x) + "," + UnitConverter.MMToM(y) + "," + UnitConverter.MMToM(z) + ","
                   + UnitConverter.AngleToRad(rx) + "," + UnitConverter.AngleToRad(ry) + "," + UnitConverter.AngleToRad(rz) + ",F";
        }

        /// <summary>
        /// Same comma layout as GetPlayDataStr, with "R" in place of the time field, so it leaves
        /// realTime untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPlayDataStrP(double x, double y, double z, double rx, double ry, double rz)
        {
            return "P,R," + selfCode + ",O,"
                   + UnitConverter.MMToM(x) + "," + UnitConverter.MMToM(y) + "," + UnitConverter.MMToM(z) + ","
                   + UnitConverter.AngleToRad(rx) + "," + UnitConverter.AngleToRad(ry) + "," + UnitConverter.AngleToRad(rz) + ",F";
        }

        /// <summary>
        /// Pipe layout: prefix and header, then type, owner and model code, then three positions
        /// through MMToM and three angles through AngleToRad, with a trailing '|'. Example: header
        /// "M", type "1", owner 2 and code 3 give "M|1|2|3|" after the prefix, followed by the six
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr(double x, double y, double z, double rx, double ry, double rz)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" +
                   UnitConverter.MMToM(x) + "|" + UnitConverter.MMToM(y) + "|" + UnitConverter.MMToM(z) + "|" + UnitConverter.AngleToRad(rx) + "|" +
                   UnitConverter.AngleToRad(ry) + "|" +
                   UnitConverter.AngleToRad(rz) + "|";
        }

        /// <summary>
        /// Identical to the six-value GetSendStr except that the type field is the literal 0.
        /// DirectPlay uses it for the first frame of a move.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStrFirst(double x, double y, double z, double rx, double ry, double rz)
        {
            return dataPrefix + dataObjectHeader + "|0|" + ownerClient + "|" + selfCode + "|" + UnitConverter.MMToM(x) + "|" +
                   UnitConverter.MMToM(y) + "|" + UnitConverter.MMToM(z) + "|" + UnitConverter.AngleToRad(rx) + "|" + UnitConverter.AngleToRad(ry) + "|" +
                   UnitConverter.AngleToRad(rz) + "|";
        }

        /// <summary>
        /// Overwrites the dataType field with "100" before formatting, so this frame and every
        /// later frame built from dataType on this instance carry type 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_临时(double x, double y, double z, double rx, double ry, double rz)
        {
            dataType = "100";
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" +
                   UnitConverter.MMToM(x) + "|" + UnitConverter.MMToM(y) + "|" + UnitConverter.MMToM(z) + "|" + UnitConverter.AngleToRad(rx) + "|" +
                   UnitConverter.AngleToRad(ry) + "|" + UnitConverter.AngleToRad(rz) + "|";
        }

        /// <summary>
        /// The Device overloads keep the pipe header, pass every coordinate (including a and b)
        /// through MMToM, and append h unconverted as the last field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Device(double x, double y, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" + UnitConverter.MMToM(x) + "|" +
                   UnitConverter.MMToM(y) + "|" + h + "|";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Device(double x, double y, double z, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" + UnitConverter.MMToM(x) + "|" +
                   UnitConverter.MMToM(y) + "|" + UnitConverter.MMToM(z) + "|" + h + "|";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Device(double x, double y, double z, double a, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" + UnitConverter.MMToM(x) + "|" +
                   UnitConverter.MMToM(y) + "|" + UnitConverter.MMToM(z) + "|" + UnitConverter.MMToM(a) + "|" + h + "|";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Device(double x, double y, double z, double a, double b, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" + UnitConverter.MMToM(x) + "|" +
                   UnitConverter.MMToM(y) + "|" + UnitConverter.MMToM(z) + "|" + UnitConverter.MMToM(a) + "|" + UnitConverter.MMToM(b) + "|" + h + "|";
        }

        /// <summary>
        /// Six joints go through AngleToRad and h is written raw. The eight-argument overload below
        /// puts j7 first, ahead of j1 to j6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Robot(double j1, double j2, double j3, double j4, double j5, double j6, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" +
                   UnitConverter.AngleToRad(j1) + "|" + UnitConverter.AngleToRad(j2) + "|" + UnitConverter.AngleToRad(j3) + "|" +
                   UnitConverter.AngleToRad(j4) + "|" + UnitConverter.AngleToRad(j5) + "|" + UnitConverter.AngleToRad(j6) + "|" + h + "|";
        }

        /// <summary>
        /// The joints are taken as already converted and written unchanged; DirectPlayRobot_Rad
        /// calls this with h set to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Robot_Rad(double j1, double j2, double j3, double j4, double j5, double j6, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" + j1 +
                   "|" + j2 + "|" + j3 + "|" + j4 + "|" + j5 + "|" + j6 + "|" + h + "|";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSendStr_Robot(double j7, double j1, double j2, double j3, double j4, double j5, double j6, double h)
        {
            return dataPrefix + dataObjectHeader + "|" + dataType + "|" + ownerClient + "|" + selfCode + "|" +
                   UnitConverter.AngleToRad(j7) + "|" + UnitConverter.AngleToRad(j1) + "|" + UnitConverter.AngleToRad(j2) + "|" +
                   UnitConverter.AngleToRad(j3) + "|" + UnitConverter.AngleToRad(j4) + "|" + UnitConverter.AngleToRad(j5) + "|" +
                   UnitConverter.AngleToRad(j6) + "|" + h + "|";
        }

        /// <summary>
        /// Needs at least six elements and reads only the first six. The "A,R,...,F" frame carries
        /// no prefix, header or model code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetRobotJoint(double[] j)
        {
            return "A,R," + UnitConverter.AngleToRad(j[0]) + "," + UnitConverter.AngleToRad(j[1]) + "," + UnitConverter.AngleToRad(j[2]) +
                   "," + UnitConverter.AngleToRad(j[3]) + "," + UnitConverter.AngleToRad(j[4]) + "," + UnitConverter.AngleToRad(j[5]) + ",F";
        }

        #endregion

        #region 方法扩展 路径播放

        /// <summary>
        ///     播放时所播放的数据
        /// </summary>
        private IList<string> playingList;

        /// <summary>
        ///     播放开始标识
        /// </summary>
        private bool flagFlag;

        /// <summary>
        ///     数据缓存的当前播放指针
        /// </summary>
        private int playIndex;

        /// <summary>
        ///     路径播放事件
        /// </summary>
        private Action<int, string> _currRunInfoEvent;
        /// <summary>
        /// The custom accessors update the delegate without a lock. Each attempt combines with, or
        /// removes from, a snapshot, and Interlocked.CompareExchange installs the result only if no
        /// other thread changed the field meanwhile; otherwise the loop retries with the newer
        /// value. Handlers run on the PlayData task, not on the caller's thread.
        /// </summary>
        public event Action<int, string> CurrRunInfoEvent
        {
            add
            {
                Action<int, string> newEvent = _currRunInfoEvent;
                Action<int, string> origEvent;
                do
                {
                    origEvent = newEvent;
                    Action<int, string> value2 = (Action<int, string>) Delegate.Combine(origEvent, value);
                    newEvent = Interlocked.CompareExchange(ref _currRunInfoEvent, value2, origEvent);
                } while (newEvent != origEvent);
            }
            remove
            {
                Action<int, string> newEvent = _currRunInfoEvent;
                Action<int, string> origEvent;
                do
                {
                    origEvent = newEvent;
                    Action<int, string> value2 = (Action<int, string>) Delegate.Remove(origEvent, value);
                    newEvent = Interlocked.CompareExchange(ref _currRunInfoEvent, value2, origEvent);
                } while (newEvent != origEvent);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay(double x_L, double y_L, double z_L, double rx_A, double ry_A, double rz_A,
            int usageTime)
        {
            // Curr_* is the start, and the six arguments are passed on unchanged as the end pose,
            // not added to Curr_*. This path leaves Curr_* where it was.
            DirectPlay(Curr_X, Curr_Y, Curr_Z, Curr_RX, Curr_RY, Curr_RZ, x_L, y_L, z_L, rx_A, ry_A, rz_A, usageTime);
        }

        /// <summary>
        /// Runs on the calling thread and blocks for at least usageTime while flagFlag stays true,
        /// and longer while suspended. While flagFlag is false the loop keeps sleeping without
        /// advancing. It uses the shared playIndex, so End, ReSet or a running PlayData change how
        /// many steps are sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlay(double startX, double startY, double startZ, double startRX, double startRY, double startRZ,
            double endX, double endY, double endZ, double endRX, double endRY, double endRZ, int usageTime)
        {
            // Integer division drops the remainder: 1000 or 1050 ms at 100 ms both give 10
            // interpolated frames, and anything below one interval gives none, leaving only the
            // closing end frame.
            int period = usageTime / dataSendInterval;

            //坐标起点
            double CurrX = startX;
            double CurrY = startY;
            double CurrZ = startZ;
            double CurrRX = startRX;
            double CurrRY = startRY;
            double CurrRZ = startRZ;

            //单次增量变化 速度=位移/时间 增量=速度*时间
            double deltax = (endX - startX)/usageTime;
            double deltay = (endY - startY)/usageTime;
            double deltaz = (endZ - startZ)/usageTime;

            double deltarx = (endRX - startRX)/usageTime;
            double deltary = (endRY - startRY)/usageTime;
            double deltarz = (endRZ - startRZ)/usageTime;

            while (playIndex <= period - 1)
            {
                if (flagFlag)
                {
                    try
                    {
                        // The first pass sends the start pose itself, and each later pass first
                        // adds one interval's worth of movement. Example: 100 units over 1000 ms
                        // in 100 ms steps moves 10 units per frame, so the last interpolated frame
                        // sits at 90.
                        if (playIndex != 0)
                        {
                            CurrX += deltax*dataSendInterval;
                            CurrY += deltay*dataSendInterval;
                            CurrZ += deltaz*dataSendInterval;
                            CurrRX += deltarx*dataSendInterval;
                            CurrRY += deltary*dataSendInterval;
                            CurrRZ += deltarz*dataSendInterval;
                        }
                        //第一帧用First发送
                        if (playIndex < 1)
                            SendTo(GetSendStrFirst(CurrX, CurrY, CurrZ, CurrRX, CurrRY, CurrRZ));
                        else
                            SendTo(GetSendStr_临时(CurrX, CurrY, CurrZ, CurrRX, CurrRY, CurrRZ));
                    }
                    catch (Exception ex)
                    {
                    }
                    // The cursor advances only while playing, so Suspend freezes the step count.
                    playIndex++;
                }
                Thread.Sleep(dataSendInterval);
            }
            // After the loop the cursor is reset, End_* record the target, and the exact end pose
            // is sent once more. That frame goes out through the six-value GetSendStr, whose type
            // field reads "100" if any middle frame was sent through GetSendStr_临时.
            playIndex = 0;
            End_X = endX;
            End_Y = endY;
            End_Z = endZ;
            End_RX = endRX;
            End_RY = endRY;
            End_RZ = endRZ;
            SendTo(GetSendStr(End_X, End_Y, End_Z, End_RX, End_RY, End_RZ));
        }

        /// <summary>
        /// j0 is the start and j the target, each needing at least six entries, and frames go out
        /// through GetSendStr_Robot_Rad unconverted with h set to 0. It uses the same blocking
        /// loop, cursor and pause gate as DirectPlay, but every frame keeps the normal type and no
        /// separate end frame is sent. Example: 0 to 1 over 1000 ms at 100 ms sends 0, 0.1, ...,
        /// 0.9.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlayRobot_Rad(double[] j0, double[] j, int usageTime)
        {
            int period = usageTime / dataSendInterval;

            // 坐标起点（弧度）
            double[] cj = new double[6] {j0[0], j0[1], j0[2], j0[3], j0[4], j0[5]};

            // 各轴单位时间增量 = (jn - j0n) / usageTime
            double[] dj = new double[6] {(j[0] - j0[0])/usageTime,(j[1] - j0[1]) / usageTime, (j[2] - j0[2]) / usageTime,
                (j[3] - j0[3]) / usageTime,(j[4] - j0[4]) / usageTime,(j[5] - j0[5]) / usageTime};

            while (playIndex <= period - 1)
            {
                if (flagFlag)
                {
                    try
                    {
                        if (playIndex != 0)
                        {
                            cj[0] += dj[0] * dataSendInterval;
                            cj[1] += dj[1] * dataSendInterval;
                            cj[2] += dj[2] * dataSendInterval;
                            cj[3] += dj[3] * dataSendInterval;
                            cj[4] += dj[4] * dataSendInterval;
                            cj[5] += dj[5] * dataSendInterval;
                        }

                        SendTo(
                            GetSendStr_Robot_Rad(cj[0],cj[1], cj[2], cj[3], cj[4], cj[5], 0)
                        );
                    }
                    catch (Exception ex)
                    {
                    }
                    playIndex++;
                }
                Thread.Sleep(dataSendInterval);
            }
            playIndex = 0;

            // The joint targets are stored in End_X to End_RZ in joint order.
            End_X = j[0];
            End_Y = j[1];
            End_Z = j[2];
            End_RX = j[3];
            End_RY = j[4];
            End_RZ = j[5];
        }

        /// <summary>
        ///     这个是增量行驶
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DirectPlayCurr(double startX, double startY, double startZ, double startRX, double startRY,
            double startRZ, double endX, double endY, double endZ, double endRX, double endRY, double endRZ,
            int usageTime)
        {
            // Moves the shared Curr_* pose itself: the start and end arguments set only the
            // per-millisecond rate, and the frames begin from whatever Curr_* holds. Example:
            // Curr_X 50, start 0 and end 100 over 1000 ms at 100 ms send X 50, 60, ..., 140, then
            // a closing frame at 100. Curr_* stays at the last stepped value, not at the end
            // argument.
            int period = usageTime / dataSendInterval;

            //坐标起点
            double CurrX = Init_X + Curr_X;
            double CurrY = Init_Y + Curr_Y;
            double CurrZ = Init_Z + Curr_Z;
            double CurrRX = Init_RX + Curr_RX;
            double CurrRY = Init_RY + Curr_RY;
            double CurrRZ = Init_RZ + Curr_RZ;

            //单次增量变化 速度=位移/时间 增量=速度*时间
            double deltax = (endX - startX) / usageTime;
            double deltay = (endY - startY) / usageTime;
            double deltaz = (endZ - startZ) / usageTime;

            double deltarx = (endRX - startRX) / usageTime;
            double deltary = (endRY - startRY) / usageTime;
            double deltarz = (endRZ - startRZ) / usageTime;

            while (playIndex <= period - 1)
            {
                if (flagFlag)
                {
                    try
                    {
                        if (playIndex != 0)
                        {
                            Curr_X += deltax * dataSendInterval;
                            Curr_Y += deltay * dataSendInterval;
                            Curr_Z += deltaz * dataSendInterval;
                            Curr_RX += deltarx * dataSendInterval;
                            Curr_RY += deltary * dataSendInterval;
                            Curr_RZ += deltarz * dataSendInterval;
                        }

                        SendTo(GetSendStr(Curr_X, Curr_Y, Curr_Z, Curr_RX, Curr_RY, Curr_RZ));
                    }
                    catch (Exception ex)
                    {
                    }
                    playIndex++;
                }
                Thread.Sleep(dataSendInterval);
            }
            playIndex = 0;
            End_X = endX;
            End_Y = endY;
            End_Z = endZ;
            End_RX = endRX;
            End_RY = endRY;
            End_RZ = endRZ;
            SendTo(GetSendStr(End_X, End_Y, End_Z, End_RX, End_RY, End_RZ));
        }

        /// <summary>
        /// Builds the list without sending or sleeping and without touching playIndex or flagFlag.
        /// It steps the Curr_* fields in place, so the start arguments only set the rate and the
        /// frames begin at Curr_*. It returns period frames plus the exact end pose, for example 11
        /// frames for 1000 ms at 100 ms.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GetFreeDomList(double startX, double startY, double startZ, double startRX, double startRY,
            double startRZ, double endX, double endY, double endZ, double endRX, double endRY, double endRZ, int usageTime)
        {
            lock (new object())
            {
                // period is 0 when usageTime is below dataSendInterval, and then only the end
                // frame is returned.
                int period = usageTime/dataSendInterval;

                //单次增量变化 速度=位移/时间 增量=速度*时间
                double deltax = (endX - startX)/usageTime;
                double deltay = (endY - startY)/usageTime;
                double deltaz = (endZ - startZ)/usageTime;

                double deltarx = (endRX - startRX)/usageTime;
                double deltary = (endRY - startRY)/usageTime;
                double deltarz = (endRZ - startRZ)/usageTime;

                IList<string> tmp = new List<string>();
                for (int i = 0; i < period; i++)
                {
                    if (i != 0)
                    {
                        Curr_X += deltax*dataSendInterval;
                        Curr_Y += deltay*dataSendInterval;
                        Curr_Z += deltaz*dataSendInterval;
                        Curr_RX += deltarx*dataSendInterval;
                        Curr_RY += deltary*dataSendInterval;
                        Curr_RZ += deltarz*dataSendInterval;
                    }
                    tmp.Add(GetSendStr(Curr_X, Curr_Y, Curr_Z, Curr_RX, Curr_RY, Curr_RZ));
                    
                }
                tmp.Add(GetSendStr(endX, endY, endZ, endRX, endRY, endRZ));
                return tmp;
            }
        }

        /// <summary>
        /// Builds a timestamped "P,T" list from the start arguments rather than from Curr_*,
        /// stepping by frameValue milliseconds instead of dataSendInterval and ignoring flagFlag.
        /// It counts with the shared playIndex, starting from whatever value it holds, and resets
        /// it to 0, so running it during a playback loop moves that loop's cursor. Every frame, the
        /// closing one included, advances realTime. Example: usageTime 200 and frameValue 40 give
        /// five steps plus the end frame, timed 0.04 to 0.24 s on a fresh instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePlayData(double startX, double startY, double startZ, double startRX, double startRY,
            double startRZ, double endX, double endY, double endZ, double endRX, double endRY, double endRZ,
            int usageTime, int frameValue)
        {
            // frameValue 0 makes this throw DivideByZeroException.
            int period = usageTime/frameValue;

            //坐标起点
            double CurrX = startX;
            double CurrY = startY;
            double CurrZ = startZ;
            double CurrRX = startRX;
            double CurrRY = startRY;
            double CurrRZ = startRZ;

            //单次增量变化 速度=位移/时间 增量=速度*时间
            double deltax = (endX - startX)/usageTime;
            double deltay = (endY - startY)/usageTime;
            double deltaz = (endZ - startZ)/usageTime;

            double deltarx = (endRX - startRX)/usageTime;
            double deltary = (endRY - startRY)/usageTime;
            double deltarz = (endRZ - startRZ)/usageTime;
            IList<string> tmpList = new List<string>();


            while (playIndex <= period - 1)
            {
                try
                {
                    if (playIndex != 0)
                    {
                        CurrX += deltax*frameValue;
                        CurrY += deltay*frameValue;
                        CurrZ += deltaz*frameValue;
                        CurrRX += deltarx*frameValue;
                        CurrRY += deltary*frameValue;
                        CurrRZ += deltarz*frameValue;
                    }
                    if (playIndex < 1)
                        tmpList.Add(GetPlayDataStr(frameValue, CurrX, CurrY, CurrZ, CurrRX, CurrRY, CurrRZ));
                    else
                        tmpList.Add(GetPlayDataStr(frameValue, CurrX, CurrY, CurrZ, CurrRX, CurrRY, CurrRZ));
                    playIndex++;
                }
                catch (Exception ex)
                {
                }
            }
            playIndex = 0;
            // End_* record the target for this list even though nothing is sent.
            End_X = endX;
            End_Y = endY;
            End_Z = endZ;
            End_RX = endRX;
            End_RY = endRY;
            End_RZ = endRZ;
            tmpList.Add(GetPlayDataStr(frameValue, End_X, End_Y, End_Z, End_RX, End_RY, End_RZ));
            return tmpList;
        }

        /// <summary>
        /// Uses the same stepping and closing end frame as the overload above, but formats with
        /// GetPlayDataStrP, so frames carry "R" in place of a time and realTime is not advanced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<string> GeneratePlayDataP(double startX, double startY, double startZ, double startRX, double startRY,
            double startRZ, double endX, double endY, double endZ, double endRX, double endRY, double endRZ,
            int usageTime, int frameValue)
        {
            int period = usageTime / frameValue;

            //坐标起点
            double CurrX = startX;
            double CurrY = startY;
            double CurrZ = startZ;
            double CurrRX = startRX;
            double CurrRY = startRY;
            double CurrRZ = startRZ;

            //单次增量变化 速度=位移/时间 增量=速度*时间
            double deltax = (endX - startX) / usageTime;
            double deltay = (endY - startY) / usageTime;
            double deltaz = (endZ - startZ) / usageTime;

            double deltarx = (endRX - startRX) / usageTime;
            double deltary = (endRY - startRY) / usageTime;
            double deltarz = (endRZ - startRZ) / usageTime;
            IList<string> tmpList = new List<string>();


            while (playIndex <= period - 1)
            {
                try
                {
                    if (playIndex != 0)
                    {
                        CurrX += deltax * frameValue;
                        CurrY += deltay * frameValue;
                        CurrZ += deltaz * frameValue;
                        CurrRX += deltarx * frameValue;
                        CurrRY += deltary * frameValue;
                        CurrRZ += deltarz * frameValue;
                    }
                    if (playIndex < 1)
                        tmpList.Add(GetPlayDataStrP(CurrX, CurrY, CurrZ, CurrRX, CurrRY, CurrRZ));
                    else
                        tmpList.Add(GetPlayDataStrP(CurrX, CurrY, CurrZ, CurrRX, CurrRY, CurrRZ));
                    playIndex++;
                }
                catch (Exception ex)
                {
                }
            }
            playIndex = 0;
            End_X = endX;
            End_Y = endY;
            End_Z = endZ;
            End_RX = endRX;
            End_RY = endRY;
            End_RZ = endRZ;
            tmpList.Add(GetPlayDataStrP(End_X, End_Y, End_Z, End_RX, End_RY, End_RZ));
            return tmpList;
        }

        #endregion
    }
}
