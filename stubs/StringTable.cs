// Stand-in for the product's hidden string table (StringResources.StringTable). The real table
// and its text are not here and are not decoded: each number gives back an opaque token made
// from the number itself, the same token for the same number, so that the code runs.
namespace StringResources
{
    public static class StringTable
    {
        public static string jP07YDf6yv(int index)
        {
            return "~" + index.ToString("x4");
        }
    }
}
