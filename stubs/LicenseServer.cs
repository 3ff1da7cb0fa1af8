// Stand-in for the host's licence server, which is not served here. It always refuses: no key,
// setting, argument, date or flag makes it grant a licence.
namespace Stubs
{
    public static class LicenseServer
    {
        public static bool Grants(int moduleId) => false;
    }
}
