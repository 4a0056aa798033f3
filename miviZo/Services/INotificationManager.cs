using System;

namespace miviZo.Services
{
    /// <summary>
    /// Local notifications; each platform head registers its own with the DependencyService.
    /// </summary>
    public interface INotificationManager
    {
        void ScheduleNotification(string title, string message, string targa, DateTime notifyTime, int notificationId);
    }
}
