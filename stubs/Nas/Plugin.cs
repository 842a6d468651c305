// 대역(stand-in): Nas 오퍼월(광고) 플러그인. 받은 요청을 출력만 한다.
using UnityEngine;

namespace Nas
{
    public class Plugin
    {
        public static Plugin Instance { get; } = new Plugin();

        public void init(bool debug, string userId, string appName) { Debug.Log("Nas: init " + appName + " user " + userId); }
        public void open(string userId) { Debug.Log("Nas: offer wall opened for " + userId); }
    }
}
