/*
 * Declares RESPONSE as an empty class with no members.
 */
namespace Lorvedex.Commom.Classes.JsonObjects
{
    public class RESPONSE
    {
    }
}
