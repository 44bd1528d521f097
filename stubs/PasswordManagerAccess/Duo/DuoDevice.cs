// Stand-in for the PasswordManagerAccess library.
namespace PasswordManagerAccess.Duo
{
    public class DuoDevice
    {
        public DuoDevice(string id, string name, DuoFactor[] factors)
        {
            Id = id;
            Name = name;
            Factors = factors;
        }

        public string Id { get; }

        public string Name { get; }

        public DuoFactor[] Factors { get; }
    }
}
