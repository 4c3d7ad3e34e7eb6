// Stand-in for the PasswordGenerator package, which the package registry does not serve here.
// Only the members this project calls.
namespace PasswordGenerator
{
    /// <summary>
    /// Generates random passwords; LengthRequired sets the length of the next ones.
    /// </summary>
    public interface IPassword
    {
        IPassword LengthRequired(int comprimento);
        string Next();
    }
}
