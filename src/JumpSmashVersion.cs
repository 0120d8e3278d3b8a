 /// <summary>
 /// Three version options: GLOBAL, the zero default, ASTRO and TALVIRIO.
 /// </summary>
 public enum JumpSmashVersion
{
    GLOBAL,
    ASTRO,
    TALVIRIO
}
