using System;


/// <summary>
/// 获得多余空格后的字符串，避免消息中有空格而导致解析的时候出现空格的影响
/// </summary>
public class StringTool
{
    /// <summary>
    /// 该方法是将字符串首尾的空格去掉
    /// </summary>
    /// <param name="myString"></param>
    /// <returns></returns>
    public static string Trim(string myString)
    {
        //必须返回而不能采用ref和out因为在反射中没有ref和out和Params数组组合参数的API。。 ORZ
        return myString.Trim();
    }
}
