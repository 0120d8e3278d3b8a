// Cloud Server Enumerables

public enum CloudServerRegion { EU, US, Asia, Japan };
