/*
 * Looks up the text shown for a key in one of three languages, from a static table whose arrays
 * hold English, Spanish and Brazilian Portuguese in that order. SetLanguage only writes the code
 * to PlayerPrefs, and GetText reads it back on every call, so there is no cached language to
 * reset. A change therefore shows in every text fetched afterwards, while texts already set on
 * views keep the old language until they are fetched again. Every array in the table has three
 * entries, which GetText's indices 0 to 2 rely on, so a new key needs all three.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts the views show, in English ("EN"), Spanish ("ES") and Brazilian Portuguese ("PR").
/// The language is the one stored under PlayerPrefs "language" ("EN" when none), so a stored
/// choice applies from the start.
/// </summary>
public static class LocalizationText
{
    // key -> { EN, ES, PR }
    static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
    {
        // Home
        { "logintext1", new[] { "Welcome! Get ready to play to the beat of your favorite artists.", "¡Bienvenido! Prepárate para jugar al ritmo de tus artistas favoritos.", "Bem-vindo! Prepare-se para jogar no ritmo dos seus artistas favoritos." } },
        { "logintext2", new[] { "We are downloading the songs. This only happens the first time.", "Estamos descargando las canciones. Solo ocurre la primera vez.", "Estamos baixando as músicas. Isso só acontece na primeira vez." } },
        { "logintext3", new[] { "Use headphones for the best experience", "Usa audífonos para una mejor experiencia", "Use fones de ouvido para uma experiência melhor" } },
        { "normalPlayButton", new[] { "Quick match", "Partida rápida", "Partida rápida" } },
        { "normalPlaySbtitleButton", new[] { "Play your unlocked songs", "Juega tus canciones desbloqueadas", "Jogue suas músicas desbloqueadas" } },
        { "conciertButton", new[] { "Concerts", "Conciertos", "Shows" } },
        { "conciertSubtitleButton", new[] { "Unlock new songs", "Desbloquea nuevas canciones", "Desbloqueie novas músicas" } },

        // Quick match
        { "all", new[] { "All", "Todas", "Todas" } },
        { "favorite", new[] { "Favorites", "Favoritas", "Favoritas" } },
        { "exclusive", new[] { "Exclusive", "Exclusivas", "Exclusivas" } },
        { "empylikes", new[] { "No favorites yet. Tap the heart on a song to add it.", "Aún no tienes favoritas. Toca el corazón de una canción para añadirla.", "Você ainda não tem favoritas. Toque no coração de uma música para adicioná-la." } },
        { "emptyexclusive1", new[] { "No exclusive songs yet", "Aún no tienes canciones exclusivas", "Você ainda não tem músicas exclusivas" } },
        { "emptyexclusive2", new[] { "Complete concerts to unlock them", "Completa conciertos para desbloquearlas", "Conclua shows para desbloqueá-las" } },
        { "emptyMessage", new[] { "You have only a few songs. Play concerts to unlock more!", "Tienes pocas canciones. ¡Juega conciertos para desbloquear más!", "Você tem poucas músicas. Jogue shows para desbloquear mais!" } },
        { "gotit", new[] { "Got it!", "¡Entendido!", "Entendi!" } },

        // Concerts
        { "concerts", new[] { "Concerts", "Conciertos", "Shows" } },
        { "completedCity", new[] { "Concerts completed", "Conciertos completados", "Shows concluídos" } },
        { "soon", new[] { "Coming soon", "Próximamente", "Em breve" } },
        { "soonDesc", new[] { "New concerts on the way", "Nuevos conciertos en camino", "Novos shows a caminho" } },
        { "lockMessage", new[] { "Complete the previous concert to unlock", "Completa el concierto anterior para desbloquearlo", "Conclua o show anterior para desbloquear" } },

        // Song card and leaderboard
        { "difficulty", new[] { "Difficulty", "Dificultad", "Dificuldade" } },
        { "difficulty1", new[] { "Easy", "Fácil", "Fácil" } },
        { "difficulty2", new[] { "Normal", "Normal", "Normal" } },
        { "difficulty3", new[] { "Hard", "Difícil", "Difícil" } },
        { "difficulty1SubTitle", new[] { "Choose your level", "Elige tu nivel", "Escolha seu nível" } },
        { "play", new[] { "Play", "Jugar", "Jogar" } },
        { "loadingsong", new[] { "Loading song...", "Cargando canción...", "Carregando música..." } },
        { "friends", new[] { "Friends", "Amigos", "Amigos" } },
        { "rank2", new[] { "Rank", "Puesto", "Posição" } },
        { "player", new[] { "Player", "Jugador", "Jogador" } },
        { "points", new[] { "Points", "Puntos", "Pontos" } },

        // Pause, win and unlock
        { "pause", new[] { "Pause", "Pausa", "Pausa" } },
        { "continue", new[] { "Continue", "Continuar", "Continuar" } },
        { "restart", new[] { "Restart", "Reiniciar", "Reiniciar" } },
        { "exit", new[] { "Exit", "Salir", "Sair" } },
        { "exitDesc", new[] { "Leave this song? Your progress will be lost.", "¿Salir de esta canción? Perderás tu progreso.", "Sair desta música? Seu progresso será perdido." } },
        { "sure", new[] { "Are you sure?", "¿Estás seguro?", "Tem certeza?" } },
        { "difficultyC", new[] { "Changing the difficulty restarts the song.", "Cambiar la dificultad reinicia la canción.", "Mudar a dificuldade reinicia a música." } },
        { "exitC", new[] { "The song will start again from the beginning.", "La canción empezará de nuevo desde el principio.", "A música vai recomeçar do início." } },
        { "ok", new[] { "OK", "Aceptar", "OK" } },
        { "cancel", new[] { "Cancel", "Cancelar", "Cancelar" } },
        { "share", new[] { "Share", "Compartir", "Compartilhar" } },

        // Profile
        { "myProfile", new[] { "My profile", "Mi perfil", "Meu perfil" } },
        { "myProfile2", new[] { "Profile", "Perfil", "Perfil" } },
        { "profileDef1", new[] { "Sign in to save your progress", "Inicia sesión para guardar tu progreso", "Entre para salvar seu progresso" } },
        { "profileDef2", new[] { "and compete with your friends", "y competir con tus amigos", "e competir com seus amigos" } },
        { "loginFacebook", new[] { "Sign in with Facebook", "Iniciar sesión con Facebook", "Entrar com Facebook" } },
        { "loginGoogle", new[] { "Sign in with Google", "Iniciar sesión con Google", "Entrar com Google" } },
        { "loadingLogin", new[] { "Signing in...", "Iniciando sesión...", "Entrando..." } },
        { "detail", new[] { "Details", "Detalles", "Detalhes" } },
        { "invite", new[] { "Invite", "Invitar", "Convidar" } },
        { "stadistics", new[] { "Statistics", "Estadísticas", "Estatísticas" } },
        { "rank", new[] { "Global rank", "Ranking global", "Ranking global" } },
        { "unlockedSongs", new[] { "Unlocked songs", "Canciones desbloqueadas", "Músicas desbloqueadas" } },
        { "playedSongs", new[] { "Songs played", "Canciones jugadas", "Músicas jogadas" } },
        { "totalFriends", new[] { "Friends", "Amigos", "Amigos" } },
        { "logout", new[] { "Log out", "Cerrar sesión", "Sair da conta" } },
        { "level", new[] { "Level", "Nivel", "Nível" } },

        // Menu
        { "language", new[] { "Language", "Idioma", "Idioma" } },
        { "loadingUpdate", new[] { "Updating content...", "Actualizando contenido...", "Atualizando conteúdo..." } },
        { "english", new[] { "English", "Inglés", "Inglês" } },
        { "spanish", new[] { "Spanish", "Español", "Espanhol" } },
        { "portuguese", new[] { "Portuguese", "Portugués", "Português" } },
        { "easy", new[] { "Easy", "Fácil", "Fácil" } },
        { "normal", new[] { "Normal", "Normal", "Normal" } },
        { "hard", new[] { "Hard", "Difícil", "Difícil" } },
        { "tutorial", new[] { "Tutorial", "Tutorial", "Tutorial" } },
        { "contact", new[] { "Contact us", "Contáctanos", "Fale conosco" } },
        { "policies", new[] { "Privacy policy", "Política de privacidad", "Política de privacidade" } },
        { "conditions", new[] { "Terms and conditions", "Términos y condiciones", "Termos e condições" } },

        // Tutorial
        { "tutorial1", new[] { "Tap each button when a note reaches it", "Toca cada botón cuando una nota llegue a él", "Toque cada botão quando uma nota chegar nele" } },
        { "tutorial2", new[] { "Hold the button until a long note ends", "Mantén el botón hasta que termine la nota larga", "Segure o botão até a nota longa terminar" } },
        { "tutorial3", new[] { "Super notes give you extra points", "Las súper notas te dan puntos extra", "As super notas dão pontos extras" } },
        { "tutorial4", new[] { "Hit notes in a row to build your combo", "Acierta notas seguidas para sumar combo", "Acerte notas seguidas para aumentar seu combo" } },
        { "tutorialButton", new[] { "Let's play!", "¡A jugar!", "Vamos jogar!" } },
    };

    /// <summary>
    /// Switches the language ("EN", "ES" or "PR"; any other code shows English).
    /// </summary>
    public static void SetLanguage(string code)
    {
        // The code is stored exactly as given, with no check. GetText maps anything other than
        // "ES" or "PR" to English, including a lower-case "es".
        PlayerPrefs.SetString("language", code);
    }

    /// <summary>
    /// The text of the key in the current language, or the key itself when there is none.
    /// </summary>
    public static string GetText(string key)
    {
        // Filled by TryGetValue; it is left null when the key is absent, and that case returns
        // before the array is indexed.
        string[] text;
        // One lookup both tests and fetches. A null key makes the dictionary throw
        // ArgumentNullException rather than reach the fallback below.
        if (!texts.TryGetValue(key, out text))
        {
            // A missing key comes back as the key itself, so GetText("loadingsongs") returns
            // "loadingsongs" and a mistyped key shows up on screen instead of failing.
            return key;
        }
        // The language is read on every call rather than cached, so a SetLanguage call applies to
        // the very next lookup. The match is exact and case-sensitive.
        switch (PlayerPrefs.GetString("language"))
        {
            // Index 1 is the Spanish entry of each array; for example, "play" gives "Jugar".
            case "ES": return text[1];
            // Index 2 is the Brazilian Portuguese entry, stored under the code "PR"; for example,
            // "play" gives "Jogar".
            case "PR": return text[2];
            // Any other stored code, or none at all, gives index 0, the English entry; for
            // example, "play" gives "Play".
            default: return text[0];
        }
    }
}
