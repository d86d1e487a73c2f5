/// <summary>
/// 登录返回msg
/// </summary>
public class LoginResultMsg
{
    /// <summary>
    /// 1 on a successful login. On failure it holds the passed status or the server code.
    /// </summary>
    public int state;//状态码
    public string msg;//验证码登录返回error msg


    public LoginResultMsg(){}
}
