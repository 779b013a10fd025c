// Stand-in for the phone's start: compiled into the Android head's build, it hands the head to the
// launcher, which reads the user's actions from standard input.
static class Program
{
    static void Main() => Android.Launcher.Run(System.Console.In, typeof(Program).Assembly);
}
