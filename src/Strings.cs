/*
 * User-facing message constants; YouGetCoins holds a {0} slot for string.Format.
 */
using UnityEngine;

public class Strings {
	public const string NoEnoughCoin = "E币不足！";
	public const string RetryNetConnect = "网络不佳，选择确认重试。";
	public const string NetError = "网络错误。";
	public const string YouGetCoins = "获得了{0}个E币。";
	public const string NoAds = "暂无广告可用，请稍候再试。";
	public const string ConfirmExit = "确认退出？";
}
