/*
 * Empty interface IHorse in the Syrivel namespace, with no members.
 */
namespace Syrivel
{
    public interface IHorse
    {
    }
}
