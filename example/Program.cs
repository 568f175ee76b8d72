// A game script's part: each call prints the script that the page would run.
using extrastrings;

extrastringsclass.extra_strings_webgl("banner", "https://game.example/", "app-id");
extrastringsclass.extra_strings_webplayer("banner", "https://game.example/", "app-id");
extrastringsclass.newtab_webgl("https://profile.example/player");
extrastringsclass.DomInjection();
extrastringsclass.newtab_webplayer("Player's", "https://profile.example/player");
