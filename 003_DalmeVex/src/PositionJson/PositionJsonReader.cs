/*
 * Reads three six-value poses from a JSON text whose top level is an array, using only that
 * array's first element. Keys come from the StringTable lookup. The raw variant hands each pose's
 * six JTokens to UnitConverter.ObjectArrayToDoubleArray. The converted variant instead sends the
 * first three values through MToMM and the last three through RadToAngle. The two record helpers
 * pick the third or fourth string of an array and parse its first entry in the same way.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalmeVex;
using StringResources;

namespace PositionJson
{
    internal class PositionJsonReader
    {
        public static void ParseRawPositions(string json, out double[] first, out double[] second, out double[] third)
        {
            // Both parse methods read the same three keys. If a record lacks one, the token is
            // null, and indexing its pose keys then throws.
            JObject record = ReadFirstRecord(json);
            JToken firstToken = record[StringTable.jP07YDf6yv(2128)];
            JToken secondToken = record[StringTable.jP07YDf6yv(2138)];
            JToken thirdToken = record[StringTable.jP07YDf6yv(2150)];
            first = UnitConverter.ObjectArrayToDoubleArray(ReadPoseValues(firstToken));
            second = UnitConverter.ObjectArrayToDoubleArray(ReadPoseValues(secondToken));
            third = UnitConverter.ObjectArrayToDoubleArray(ReadPoseValues(thirdToken));
        }

        public static void ParseConvertedPositions(string json, out double[] first, out double[] second, out double[] third)
        {
            JObject record = ReadFirstRecord(json);
            JToken firstToken = record[StringTable.jP07YDf6yv(2128)];
            JToken secondToken = record[StringTable.jP07YDf6yv(2138)];
            JToken thirdToken = record[StringTable.jP07YDf6yv(2150)];
            first = ConvertPose(firstToken);
            second = ConvertPose(secondToken);
            third = ConvertPose(thirdToken);
        }

        /// <summary>
        /// The result is always true, so failures surface only as exceptions, for example
        /// IndexOutOfRangeException when records has fewer than four items.
        /// </summary>
        public static bool TryParseFourthRecord(string[] records, out JObject record)
        {
            record = ParseFirstEntry(records[3]);
            return true;
        }

        public static bool TryParseThirdRecord(string[] records, out JObject record)
        {
            record = ParseFirstEntry(records[2]);
            return true;
        }

        private static JObject ReadFirstRecord(string json)
        {
            return ParseFirstEntry(json);
        }

        private static JObject ParseFirstEntry(string json)
        {
            // The top level must be a JSON array or the cast throws, and an empty array throws on
            // entries[0]. That element is turned back into text and parsed again, so it must be an
            // object for the final cast to succeed.
            JArray entries = (JArray)JsonConvert.DeserializeObject(json);
            return (JObject)JsonConvert.DeserializeObject(entries[0].ToString());
        }

        /// <summary>
        /// A new array is built on each call. The order of its six keys fixes the pose layout that
        /// both ReadPoseValues and ConvertPose rely on.
        /// </summary>
        private static string[] PoseKeys()
        {
            return new string[]
            {
                StringTable.jP07YDf6yv(2170),
                StringTable.jP07YDf6yv(2176),
                StringTable.jP07YDf6yv(2182),
                StringTable.jP07YDf6yv(2188),
                StringTable.jP07YDf6yv(2196),
                StringTable.jP07YDf6yv(2204)
            };
        }

        private static object[] ReadPoseValues(JToken token)
        {
            string[] keys = PoseKeys();
            object[] values = new object[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                // The JTokens are stored without conversion, in PoseKeys order. A key missing from
                // the object leaves null in that slot.
                values[i] = token[keys[i]];
            }
            return values;
        }

        private static double[] ConvertPose(JToken token)
        {
            string[] keys = PoseKeys();
            // Indexes 0 to 2 go through MToMM and indexes 3 to 5 through RadToAngle, so reordering
            // PoseKeys would change which conversion each value gets.
            return new double[]
            {
                UnitConverter.MToMM(token[keys[0]]),
                UnitConverter.MToMM(token[keys[1]]),
                UnitConverter.MToMM(token[keys[2]]),
                UnitConverter.RadToAngle(token[keys[3]]),
                UnitConverter.RadToAngle(token[keys[4]]),
                UnitConverter.RadToAngle(token[keys[5]])
            };
        }
    }
}
