/*
 * Achievement kinds in the Achieve namespace, with MegreBoatCount the only member.
 */
namespace Achieve
{
    public enum Type
    {
        MegreBoatCount,
    }
}
