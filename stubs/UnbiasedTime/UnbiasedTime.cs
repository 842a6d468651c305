// 대역(stand-in): 기기 시계 플러그인. Now()는 DateTime.Now다.
using System;

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now() { return DateTime.Now; }
}
