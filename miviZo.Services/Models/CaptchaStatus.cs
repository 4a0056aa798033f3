/*
 * Explicit int values keep each captcha outcome stable when cast or stored.
 */
namespace miviZo.Services.Models
{
    public enum CaptchaStatus : int
    {
        Ok = 0,
        Cancel = 1,
        Refresh = 2,
    }
}
