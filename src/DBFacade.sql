-- Local database of DBFacade, applied by loadDB at every start (tables are created once).
-- Content from the game server's update; photo and midi columns hold absolute local paths.
CREATE TABLE IF NOT EXISTS artist (
    id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    photo TEXT,
    version INTEGER NOT NULL DEFAULT 0
);

-- unlock: 1 when the song can be played (from the server, or unlocked by the player).
CREATE TABLE IF NOT EXISTS song (
    id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    artist_id INTEGER NOT NULL,
    time TEXT,
    unlock INTEGER NOT NULL DEFAULT 0,
    exclusive INTEGER NOT NULL DEFAULT 0,
    photo TEXT,
    spotify_url TEXT,
    youtube_url TEXT,
    midi_easy TEXT,
    midi_normal TEXT,
    midi_hard TEXT,
    tempo REAL NOT NULL DEFAULT 0,
    version INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS city (
    id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    photo TEXT,
    version INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS concert (
    id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    photo TEXT,
    city_id INTEGER NOT NULL,
    unlock INTEGER NOT NULL DEFAULT 0,
    unlock_song INTEGER NOT NULL DEFAULT 0,
    required_concert_id INTEGER NOT NULL DEFAULT 0,
    version INTEGER NOT NULL DEFAULT 0
);

-- The five songs of a concert, position 1 to 5.
CREATE TABLE IF NOT EXISTS concert_song (
    concert_id INTEGER NOT NULL,
    position INTEGER NOT NULL,
    song_id INTEGER NOT NULL,
    PRIMARY KEY (concert_id, position)
);

-- The player's own data: songs he unlocked (kept apart so a content update never locks them
-- again), likes and finished matches.
CREATE TABLE IF NOT EXISTS unlocked (song_id INTEGER PRIMARY KEY);

CREATE TABLE IF NOT EXISTS likes (song_id INTEGER PRIMARY KEY);

CREATE TABLE IF NOT EXISTS matches (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    song_id INTEGER NOT NULL,
    score INTEGER NOT NULL,
    combo INTEGER NOT NULL,
    notes INTEGER NOT NULL,
    difficulty INTEGER NOT NULL
);

-- The signed-in user (one row at most; id is the game server's player id) and his friends.
CREATE TABLE IF NOT EXISTS users (
    id INTEGER NOT NULL,
    name TEXT,
    email TEXT,
    photo TEXT,
    facebook_id TEXT
);

CREATE TABLE IF NOT EXISTS friend (
    id TEXT PRIMARY KEY,
    name TEXT,
    photo TEXT,
    score INTEGER NOT NULL DEFAULT 0,
    level INTEGER NOT NULL DEFAULT 0,
    rank INTEGER NOT NULL DEFAULT 0
);
