/*
 * Holds one platform record; each of its four strings is null when the reply lacked that key.
 */
namespace GOTrain
{
    public class UnionPlatformInfo
    {
        public string time;
        public string route;
        public string platform;
        public string information;
    }
}
