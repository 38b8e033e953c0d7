/// <summary>
/// Codes the server returns; values must match the server side, and 500 is the generic failure.
/// </summary>
public class ErrorCodeConst
{
	// 系统错误
    public const int SYSTEM_ERROR = 500;
	// 密码错误
	public const int PASSWORD_ERROR = 1;
	// 找不到用户
	public const int NO_USER = 2;
	// 用户名重复
	public const int MUL_USER_NAME = 3;
	// 用户昵称重复
	public const int MUL_USER_ALIAS = 4;
	// 版本过期
	public const int VERSION_ERROR = 5;
	// 系统封号
	public const int USER_DISABLED = 6;
	// 设备封号
	public const int DEVICE_DISABLED = 7;
	public const int EVBETO_DISABLED = 8;
	// 异处登陆
	public const int LOGIN_ON_OTHER_DEVICE = 9;
}
