using System.Text;

namespace FindBookLiteLib.AppCode
{
    public class StringUtil
    {
        /// <summary>
        /// Cuts the text to stringMaxCount characters plus ".." and inserts a newline after every
        /// nLength characters. E.g. ("abcdefg", 3, 4) gives "abcd.." then "abc\nd..". Text of
        /// exactly stringMaxCount+1 characters is left whole; 0 disables the cut.
        /// </summary>
        public static string offSetString(string sValue, int nLength, int stringMaxCount)
        {
            if (stringMaxCount != 0)
            {
                if (sValue.Length > stringMaxCount + 1)
                {
                    sValue = sValue.Substring(0, stringMaxCount) + "..";
                }
            }

            //文字列開業
            StringBuilder stringBuilder = new StringBuilder();

            //バッファー
            int nTmpPerRowStringIndex = 0;

            // A newline is also added after a final full row, so the result may end with "\n".
            // nLength of 0 or less never matches, so no breaks are inserted.
            for (int i = 0; i < sValue.Length; i++)
            {
                stringBuilder.Append(sValue[i].ToString());

                ++nTmpPerRowStringIndex;
                if (nTmpPerRowStringIndex == nLength)
                {
                    nTmpPerRowStringIndex = 0;
                    stringBuilder.Append("\n");
                }
            }
            return stringBuilder.ToString();
        }
    }
}
