/*
 * Supplies the WPF application class, adding nothing to Application.
 */
using System.Windows;

namespace AotfManager
{
    public class App : Application
    {
    }
}
