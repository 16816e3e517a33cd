/*
 * Contract for modal alerts: a one-button dialog, a two-button dialog that returns a bool, and a
 * default warning.
 */
namespace ElsaRel.Services
{
    public interface IAlerting
    {
        System.Threading.Tasks.Task Show(string title, string message, string button);
        System.Threading.Tasks.Task<bool> Show(string title, string message, string buttonPositive, string buttonNegative);
        System.Threading.Tasks.Task ShowDefaultWarning(string message);
    }
}
