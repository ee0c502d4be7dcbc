public static class IntroScene { public static void Build() { } }
