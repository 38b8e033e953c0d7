/*
 * Holds the default server port constant for LAN games.
 */
using UnityEngine;

// 局域网相关常量
public class LanConst {
	public const int SERVER_DEFAULT_PORT = 1910;	// 服务器默认端口
}
