 /// <summary>
 /// Two version options: GLOBAL, the zero default, and ASTRO.
 /// </summary>
 public enum JumpSmashVersion
{
    GLOBAL,
    ASTRO
}
