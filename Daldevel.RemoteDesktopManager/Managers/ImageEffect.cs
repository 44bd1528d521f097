/*
 * Lists image effects in declared order, so None is the zero value and an unset field means no
 * effect.
 */
namespace Daldevel.RemoteDesktopManager.Managers;

public enum ImageEffect
{
    None,
    RoundGlow,
}
