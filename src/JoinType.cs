// Room Join Types

enum JoinType { CreateGame, JoinGame, JoinRandomGame, JoinOrCreateOnDemand };
