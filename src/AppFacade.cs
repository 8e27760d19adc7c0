using System;

namespace BlackHole.Managers
{
    //消息中心: 通知发给每个观察者
    public class AppFacade
    {
        public event Action<string, object> NotificationEvent;

        public void SendNotification(string name, object body)
        {
            NotificationEvent?.Invoke(name, body);
        }
    }
}
