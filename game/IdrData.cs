/// <summary>
/// Marks the data classes that the modules build from the server's answers.
/// </summary>
public interface IdrData {
}
