/*
 * Declares an empty class with no members, fields or behaviour.
 */
namespace Gartatia.EnterpriseErrorHandler
{
    class ErrorDataWriter
    {
    }
}
