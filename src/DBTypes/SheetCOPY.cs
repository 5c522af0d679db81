/*
 * Holds a fixed table of 199 localized text rows and gives four ways to reach them: by position
 * through an int indexer, by key through a linear string search, through one named property per
 * row, and by enumeration. Each row is a COPY built from a string key followed by eleven strings,
 * one for each language column that labels names from en to zh_TW. Every way of reading goes
 * through the single _rows array, which field initializers fill when an instance is created and
 * which no member of the class writes afterwards. The named properties return hard-coded positions
 * rather than searching by key, so the order of the rows is what keeps each name paired with its
 * row.
 */
namespace DBTypes {
    /// <summary>
    /// Implements only the non-generic IEnumerable, so foreach over a sheet yields object values.
    /// Writing foreach (COPY c in sheet) inserts a cast for each element, and LINQ needs
    /// Cast&lt;COPY&gt;() before typed operators can be used.
    /// </summary>
    public class SheetCOPY : System.Collections.IEnumerable {
/// <summary>
/// Public, writable field set by a field initializer, so every new instance starts with the same
/// value. Assigning to it affects only that instance.
/// </summary>
public System.DateTime updated = new System.DateTime(2016,06,01,8,44,19,0);
/// <summary>
/// Twelve entries, one for each string argument a row passes to COPY, in the same order: first the
/// key column did, then the eleven language columns. For example, entry 1 names the en column, and
/// in row 0 that argument is "GOOD". The array is public and mutable, so an edit made by a caller
/// is seen by every later reader of this instance.
/// </summary>
public string[] labels = new string[] { "string did", "string en", "string es", "string zh_CN", "string ja", "string ko", "string fr", "string de", "string it", "string pt_PT", "string ru", "string zh_TW"};
        /// <summary>
        /// The order of these rows is binding, because each named property below returns a fixed
        /// index: row 0 must stay logo_good and row 198 must stay options_button_login_achieve. To
        /// add a row, append it at the end and add a property that returns index 199. Inserting a
        /// row in the middle shifts every later row, so every later property would return its
        /// neighbour's text. Rows pass twelve strings, in the column order given by labels. Since
        /// this is an instance field initializer, each new SheetCOPY allocates its own 199 COPY
        /// objects.
        /// </summary>
        private COPY[] _rows = new COPY[] {
        new COPY("logo_good","GOOD","BUENO","BIEN","良い","좋음","BIEN","GUT","BENE","BOA","ИСТОРИЯ","好"),
        new COPY("logo_knight","KNIGHT","CABALLERO","骑士","ナイト","기사","CHEVALIER","RITTER","CAVALIERE","CAVALEIRO","ОТЛИЧНОГО","騎士"),
        new COPY("logo_story","STORY","HISTORIA","故事","ストーリー","이야기","HISTOIRE","STORY","STORIA","HISTÓRIA","РЫЦАРЯ","故事"),
        new COPY("splash_event","The following is based on actual events. \n\nOnly the names, locations and events have\nbeen changed.","Basada en hechos reales. Solo se cambiaron los nombres, lugares y eventos.","下面是根据真实事件撰写。只改变了姓名，地点和事件。","本作品は実際の出来事に基づきます。\n \n 名前、場所、各事象のみが変更されています。","다음 이야기는 실제 사실을 기반으로 했습니다.\n \n 이름,지명 그리고 이벤트들만 변경되었습니다.","Ce qui suit est tiré de faits réels. Seuls les noms, lieux et évènements ont été modifiés.","Folgendes basiert auf wirklichen Geschehnissen. Nur die Namen, Orte und Ereignisse wurden geändert.","La storia si basa su eventi reali.\n \n Solo i nomi, i luoghi e gli eventi sono\n stati cambiati.","O que se segue foi baseado em eventos reais.\n \n Só os nomes, locais e as situações é que foram alterados","Всё это произошло на самом деле. Были изменены лишь имена, названия мест и события.","下面是根據真實事件撰寫。只改變了姓名，地點和事件。"),
        new COPY("home_start","Start","Iniciar","开始","開始","시작","Démarrer","Start","Inizio","Iniciar","Старт","開始"),
        new COPY("credits_title","CREDITS","CRÉDITOS","分数","クレジット","크레디트","GÉNÉRIQUE","CREDITS","CREDITI","CRÉDITOS","КОМАНДА","分數"),
        new COPY("credits_gamedesign","Game Design","Diseño del juego","游戏设计","ゲームデザイン","게임 디자인","Design du Jeu","Game Design","Game design","Design do Jogo","Разработка игры","遊戲設計"),
        new COPY("credits_graphics","Graphics","Gráficos","图像","グラフィックス","그래픽","Graphiques","Grafiken","Grafica","Gráficos","Графика","圖像"),
        new COPY("credits_programming","Programming","Programa","程序","プログラミング","프로그래밍","Programmation","Programmierung","Programmazione","Programação","Программирование","程式"),
        new COPY("credits_writing","Writing","Código","撰写","ライティング","극본","Rédaction","Texte","Scrittura","Escrita","Сценарий","撰寫"),
        new COPY("credits_music","Music","Música","音乐","音楽","음향","Musique","Musik","Musica","Música","Музыка","音樂"),
        new COPY("options_title","OPTIONS","OPCIONES","选项","オプション","옵션","OPTIONS","Optionen","OPZIONI","OPÇÕES","ОПЦИИ","選項"),
        new COPY("options_music","Music","Música","音乐","音楽","음악","Musique","Musik","Musica","Música","Музыка","音樂"),
        new COPY("options_soundeffects","Sound Effects","Efectos de sonido","效果","サウンドエフェクト","사운드효과","Effets Sonores","Soundeffekte","Effetti sonori","Efeitos Sonoros","Звуковые эффекты","效果"),
        new COPY("options_pushnotifications","Notifications","Notificaciones","推送通知","通知","알림","Alerte Notifications","Benachrichtigungen","Notifiche","Notificações","Уведомления","推送通知"),
        new COPY("options_button_language","Language","Idioma","语言","言語","언어","Langues","Sprache","Lingua","Idioma","Язык","語言"),
        new COPY("options_button_english","English","Inglés","英语","英語","영어","Anglais","Englisch","Inglese","Inglês","Английский","英語"),
        new COPY("options_button_spanish","Spanish","Español","西班牙语","スペイン語","스페인어","Espagnol","Spanisch","Spagnolo","Espanhol","Испанский","西班牙語"),
        new COPY("options_button_french","French","Francés","法语","フランス語","프랑스어","Français","Französisch","Francese","Francês","Французский","法語"),
        new COPY("options_button_german","German","Alemán","德语","ドイツ語","독일어","Allemand","Deutsch","Tedesco","Alemão","Немецкий","德語"),
        new COPY("options_button_chinesesimplified","Chinese","Chino simplificado","中文","中国語","중국어(심플)","Chinois Simplifié","Chinesisch","Cinese semplificato","Chinês Simplificado","Китайский","中文"),
        new COPY("options_button_chinesetraditional","Chinese","Chino tradicional","中文","中国語","중국어(전통)","Chinois Traditionnel","Chinesisch","Cinese Tradizionale","Chinês Tradicional","Китайский","中文"),
        new COPY("options_button_arabic","Arabic","Árabe","阿拉伯语","アラビア語","아랍어","Arabe","Arabisch","Arabo","Árabe","Арабский","阿拉伯語"),
        new COPY("options_button_russian","Russian","Ruso","俄语","ロシア語","러시아어","Russe","Russisch","Russo","Russo","Русский","俄語"),
        new COPY("options_button_korean","Korean","Coreano","朝鲜语","韓国語","한국어","Coréen","Koreanisch","Coreano","Coreano","Корейский","朝鮮語"),
        new COPY("options_button_japanese","Japanese","Japonés","日文","日本語","일본어","Japonais","Japanisch","Giapponese","Japonês","Японский","日文"),
        new COPY("options_button_portuguese","Portuguese","Portugués","葡萄牙","ポルトガル語","포르투칼어","Portugais","Portugiesisch","Portoghese","Português","Португальский","葡萄牙"),
        new COPY("options_button_italian","Italian","Italiano","意大利","イタリア語","이탈리아어","Italien","Italienisch","Italiano","Italiano","Итальянский","義大利"),
        new COPY("options_button_ok","OK","OK","好","了解","OK","OK","OK","ok","OK","OK","好"),
        new COPY("options_button_watchmovie","Watch Intro Movie","Ver vídeo introductorio","观看电影简介","説明ビデオを見る","소개동영상보기","Voir le Générique","Introfilm anschauen","Guarda l'Intro al film","Assistir à Introdução","Посмотреть вводное видео","觀看電影簡介"),
        new COPY("options_button_help","Help & Support","Ayuda y Soporte","帮助与支持","ヘルプ＆サポート","도움말과 지원","Aide & Support","Hilfe & Support","Supporto","Ajuda & Suporte","Помощь и поддержка","幫助與支持"),
        new COPY("options_button_back","Back","Atrás","返回","戻る","뒤로","Retour","Zurück","Indietro","Voltar","Назад","返回"),
        new COPY("map_weapons","WEAPONS","ARMAS","武器","武器","무기","ARMES","WAFFEN","ARMI","ARMAS","ОРУЖИЕ","武器"),
        new COPY("map_powerups","POWERUPS","POTENCIADORES","加能力","パワーアップ","파워업","POUVOIRS","POWERUPS","POTENZIAMENTO","POWERUPS","БОНУСЫ","加能力"),
        new COPY("map_mysterygift","Mystery Gift","Regalo misterioso","神秘礼物","ミステリーギフト","미스터리 기프트","Cadeau Mystère!","Geheimes Geschenk","Regalo misterioso","Presente Mistério!","Загадочный подарок","神秘禮物"),
        new COPY("map_nextmysterygift","Next Mystery Gift in {0} ","Próximo regalo misterioso dentro de {0}","下一个神秘礼物在 {0} ","{0}で次のミステリーギフト","다음 미스터리 선물까지 남은시간 {0}","Prochain Cadeau Mystère dans {0}","Nächstes geheimes Geschenk in {0}","Regalo misterioso successivo a {0}","Próximo Presente Mistério em {0}","Следующий загадочный подарок в {0}","下一個神秘禮物在 {0} "),
        new COPY("map_nextlifein","Next Life In {0} ","Próxima vida dento de {0}","下一个生命在 {0} ","{0}で次のライフ","다음 생명까지 남은시간 {0}","Prochaine Vie dans {0}","Nächstes in Leben in {0}","Vita seguente {0}","Próxima Vida em {0}","Следующая жизнь в {0}","下一個生命在 {0} "),
        new COPY("weapons_title","Weapons","Armas","武器","兵器","무기","Armes","Waffen","Armi","Armas","Оружие","武器"),
        new COPY("weapons_sell_title","Sell Weapons","Vender armas","出售武器","武器を売ります","무기 팔기","Armes","Waffen verkaufen","Vendere Armi","Vender Armas","Продать оружие","出售武器"),
        new COPY("weapons_sell_small_button","Sell","Vender","出售","売る","팔기","Vendre","Verkaufen","Vendere","Vender","Продажа","出售"),
        new COPY("weapons_upgrade","UPGRADE","MEJORAS","升级","アップグレード","업그레이드","AMÉLIORER","UPGRADE","UPGRADE","ATUALIZAR","АПГРЕЙД","升級"),
        new COPY("weapons_equip","EQUIP","EQUIPAR","装备","装備します","장착","ÉQUIPER","EQUIP","Fornire","EQUIPAR","ЭКИПИРОВАТЬ","裝備"),
        new COPY("weapons_button_equip","Equip","Equipar","装备","装備します","장착하기","Équiper","Equip","Equipaggiare","Equipar","снаряжать","裝備"),
        new COPY("weapons_button_equipped","Equipped","Equipado","装备","装備されました","장착됨","Équipé","Ausgerüstet","fornito","Equipado","снаряженный","裝備"),
        new COPY("level_start_title","Level {0} ","Nivel {0}","级别 {0} ","レベル{0}","레벨 {0}","Niveau {0}","Level {0}","Livello {0}","Nível {0}","Уровень {0}","級別 {0} "),
        new COPY("level_start_goals","GOAL","OBJETIVO","目标","ゴール","목적","OBJECTIF","ZIEL","GOAL","OBJETIVO","ЦЕЛЬ","目標"),
        new COPY("level_start_enemies","ENEMIES","ENEMIGOS","敌人","敵","적","ENNEMIS","GEGNER","NEMICI","INIMIGOS","ВРАГИ","敵人"),
        new COPY("level_start_button_tobattle","To Battle","Combatir","对战","戦闘へ進む","전투하기","COMBATTRE","Zum Kampf","Combattere","Combater","К битве","對戰"),
        new COPY("level_start_defeatmonsters","Defeat {0} Monsters","Derrota {0} monstruos","击败 {0} 怪兽","モンスターを{0}体撃破","{0} 마리 몬스트 무찌르기","Combattre {0} Monstres","Besiege {0} Monster","Sconfiggi {0} Mostri","Derrotar {0} Monstros","Уничтожить {0} монстров","擊敗 {0} 怪獸"),
        new COPY("level_start_collectkeys","Collect {0} Keys","Reúne {0} llaves","收集 {0} 密钥","鍵を{0}個収集","열쇠 {0} 개모으기","Collecter {0} Clés","Sammle {0} Schlüssel","Raccogliere {0} chiavi","Recolher {0} Chaves","Собрать {0} ключей","收集 {0} 金鑰"),
        new COPY("level_start_collectales","Collect {0} Drinks","Reúne {0} bebidas","收集 {0} 饮料","飲み物を{0}個収集","음료 {0} 개모으기","Collecter {0} Boissons","Sammle {0} Drinks","Raccogliere {0} bevande","Recolher {0} Bebidas","Собрать {0} напитков","收集 {0} 飲料"),
        new COPY("level_start_collectmeat","Collect {0} Meats","Reúne {0} carnes","收集 {0} 肉类","肉を{0}個収集","고기 {0} 개모으기","Collecter {0} Viandes","Sammle {0} Fleisch","Raccogliere {0} Carni","Recolher {0} Carnes","Собрать {0} кусков мяса","收集 {0} 肉類"),
        new COPY("level_start_collectgems","Collect {0} Gems","Reúne {0} gemas","收集 {0} 宝石","ジェムを{0}個収集","젬 {0} 개모으기","Collecter {0} Pierres Précieuses","Sammle {0} Juwelen","Raccogliere {0} Gemme","Recolher {0} Jóias","Собрать {0} каменьев","收集 {0} 寶石"),
        new COPY("level_start_collectfancygems","Collect {0} Rubys","Reúne {0} rubíes","收集 {0} 红宝石","ルビーを{0}個収集","루비 {0} 개모으기","Collecter {0} Rubis","Sammle {0} Rubine","Raccogliere {0} Rubini","Recolher {0} Rubis","Собрать {0} рубинов","收集 {0} 紅寶石"),
        new COPY("game_paused_title","Game Paused","Juego pausado","游戏暂停","ゲーム一時停止","게임일시정지","Jeu en Pause","Game pausiert","Gioco in pausa","Jogo Pausado","Игра приостановлена","遊戲暫停"),
        new COPY("game_paused_music","Music","Música","音乐","音楽","음악","Musique","Musik","Musica","Música","Музыка","音樂"),
        new COPY("game_paused_sound_effects","Sound Effects","Efectos de sonido","声效","サウンドエフェクト","사운드효과","Effets Sonores","Soundeffekte","Effetti sonori","Efeitos Sonoros","Звуковые эффекты","聲效"),
        new COPY("game_paused_resume","Resume","Continuar","继续","再開","다시하기","Reprendre","Fortsetzen","Riprendi","Continuar","Продолжить","繼續"),
        new COPY("game_paused_exit","Admit defeat","Admitir derrota","不服输","敗北を認める","패배 인정","Avouer la défaite, quitter la Carte","Niederlage zugeben","Ammettere la sconfitta","Aceitar derrota","Признать поражение","不服輸"),
        new COPY("game_click_to_continue","TAP TO CONTINUE","TOCA PARA CONTINUAR","点击继续","続けるにはボタンを押す","탭하여 계속하기","TOUCHER POUR CONTINUER","TIPPEN ZUM WEITERMACHEN","TOCCA PER CONTINUARE","TOCA PARA CONTINUAR","НАЖАТЬ, ЧТОБЫ ПРОДОЛЖИТЬ","點擊繼續"),
        new COPY("victory_title","VICTORY","VICTORIA","胜利","勝利","승리","VICTOIRE","SIEG","VITTORIA","VITÓRIA","ПОБЕДА","勝利"),
        new COPY("victory_xpwin","XP Win","XP ganados","XP胜利","XP勝利","취득XP","Win XP","XP Win","XP Win","Vitória XP","Выиграть очки опыта","XP勝利"),
        new COPY("level_complete_title","Level Complete","Nivel completado","级别完整","ステージクリア","레벨 완료","Finir le niveau","Level abgeschlossen","Livello completato","Nível Completo","Уровень завершен","級別完整"),
        new COPY("level_complete_bestscore","Best Score {0} ","Mejor puntuación {0}","最高分数 {0} ","ベストスコア{0}","최고 점수 {0}","Meilleur Score {0}","Bester Score {0}","Miglior punteggio {0}","Melhor Pontuação {0}","Лучший результат {0}","最高分數 {0} "),
        new COPY("level_complete_reward","REWARD","RECOMPENSA","奖励","報酬","보상","RÉCOMPENSE","BELOHNUNG","RICOMPENSA","RECOMPENSA","НАГРАДА","獎勵"),
        new COPY("level_complete_button_doublecoins","Double Coins","Doblar monedas","双倍硬币","コイン2倍","두배 코인","Doubler les Pièces","Doppelcoins","Monete doppie","Moedas Duplas","Двойной счет монет","雙倍硬幣"),
        new COPY("item_unlocked_title","ITEM UNLOCKED","ARTÍCULO DESBLOQUEADO","项目解锁","アイテムが解除された","잠겨진 아이템","ARTICLE DÉVÉROUILLÉ","ITEM FREIGESCHALTET","OGGETTO SBLOCCATO","ITEM DESBLOQUEADO","ПРЕДМЕТ РАЗБЛОКИРОВАН","項目解鎖"),
        new COPY("item_unlocked_yourgift","Your Gift","Tu regalo","您的礼物","ギフト獲得","기프트","Votre Cadeau","Dein Geschenk","Il tuo regalo","O Teu Presente","Твой подарок","您的禮物"),
        new COPY("item_unlocked_receiveitem","You have unlocked the {0} Powerup!","¡Has desbloqueado el {0} potenciador!","您已经解锁了 {0} 加力量！","{0}個のパワーアップを解除！","{0}파워업을잠금해제하셨어요!","Vous avez déverrouillé le {0} Powerup!","Du hast das {0} Powerup freigeschaltet!","Hai sbloccato il {0} accendi!","Desbloqueaste o Powerup {0}!","Ты разблокировал {0} бонус!","您已經解鎖了 {0} 加力量！"),
        new COPY("item_unlocked_receiveweapon","You have received the {0} ","Has recibido el/la {0}","您收到 {0} ","{0}を手に入れた","{0}를받았어요.","Vous avez reçu un {0}","Du hast das {0} erhalten","Hai ricevuto un {0}","Recebeste o {0}","Ты получил {0}","您收到 {0} "),
        new COPY("item_unlocked_receivecoins","You have received {0} Coins!","¡Has recibido {0} monedas!","您收到 {0} 金币！","{0}コインを手に入れた","{0} 코인을 받았어요!","Vous avez reçu {0} Pièces!","Du hast {0} Coins erhalten!","Hai ricevuto {0} monete!","Recebeste {0} Moedas!","Ты получил {0} монет!","您收到 {0} 金幣！"),
        new COPY("item_unlocked_receivegems","You have received {0} Gems!","¡Has recibido {0} gemas!","您收到 {0} 宝石！","{0}ジェムを手に入れた","{0} 젬을 받았어요","Vous avez reçu {0} Pierres Précieuses!","Du hast {0} Juwelen erhalten!","Hai ricevuto {0} gemme!","Recebeste {0} Jóias!","Ты получил {0} каменьев!","您收到 {0} 寶石！"),
        new COPY("item_unlocked_receivepowerup","You have received a {0} Powerup!","¡Has recibido un potenciador {0}!","您收到 {0} 通电！","{0}のパワーアップを手に入れた！","{0} 파워업을 받았어요!","Vous avez reçu {0} Pouvoirs!","Du hast ein {0} Powerup erhalten!","Hai ricevuto un {0} accenditi!","Recebeste um Powerup {0} !","Ты получил {0} бонусов!","您收到 {0} 通電！"),
        new COPY("item_unlocked_receiveupgrade","Your hero has been upgraded","Tu héroe ha sido mejorado","你的英雄已经升级","ヒーローがアップグレードされた","당신의 영웅이 업그레이드 되었어요.","Votre héros aétémisàjour","Dein Held wurde geupgradet","Il tuo eroe è stato aggiornato","O teu herói foi atualizado","Твой герой прошел апгрейд","你的英雄已經升級"),
        new COPY("button_ok","OK","OK","好的","OK","OK","OK","OK","ok","OK","OK","好的"),
        new COPY("item_unlocked_luck_1","You have been lucky!","¡Has tenido suerte!","你很幸运","幸運が舞い降りた！","운이 좋았어요!","Vous avez eu de la chance!","Du hattest Glück!","Sei stato fortunato!","Estás com sorte!","Тебе повезло!","你很幸運"),
        new COPY("item_unlocked_luck_2","By the stars","Por las estrellas","通过星星","運がいい","별들에 의해서","Par lesétoiles","Von den Sternen","Con le stelle","Pelas estrelas","Любимец звёзд","通過星星"),
        new COPY("item_unlocked_luck_3","Fortune has favoured you","La fortuna está de tu parte","财富对你受宠有加","幸運が味方した","당신에게 운이 있었나 봐요.","La fortune vous a choisi","Das Glück stand auf deiner Seite","La Fortuna ti ha favorito","A fortuna favoreceu-te","Ты любимец фортуны","財富對你受寵有加"),
        new COPY("item_unlocked_luck_4","You have been blessed","Has sido bendecido","你接收到祝福","天からの恵みだ","축복 받았어요.","Vous pouvez vous vanter","Du wurdest gesegnet","Sei stato benedetto","Foste abençoado","Ты был благословлен небом","你接收到祝福"),
        new COPY("item_unlocked_luck_5","By the luck of the leprechaun","Gracias a la suerte del duendecillo","通过小精灵的运气","レプラコーンのラッキーチャンス","레프러콘의 행운 때문에","Le fardalet de la chance","Von dem Glück der Kobolde","Con la fortuna della fata","Pela sorte do duende","Тебя одарил Лепрекон","通過小精靈的運氣"),
        new COPY("item_unlocked_luck_6","Unbelieveable","Increíble","令人难以置信","信じられない","믿을 수 없군요","Incroyable","Unglaublich","incredibile","Inacreditável","Невероятно","令人難以置信"),
        new COPY("item_unlocked_luck_7","What are the chances","Cuáles son las probabilidades","有什么机会","すごい確立だ","기회예요!","Quelle est la probabilité","Was sind die Chancen","Quali sono le possibilità","Qual é a probabilidade disto","Каковы были шансы","有什麼機會"),
        new COPY("item_unlocked_luck_8","Today is a good day","Hoy es un buen día","今天是幸运的一天","最高の1日だぜ","오늘 참 운이 좋군요.","Aujourd'hui est le bon jour","Heute ist ein guter Tag","Oggi è una bella giornata","Hoje é um bom dia","Сегодня отличный день","今天是幸運的一天"),
        new COPY("level_up_title","LEVEL UP!","¡HAS SUBIDO DE NIVEL!","升级","レベルアップ！","레벨 업!","NIVEAU SUIVANT!","LEVEL UP!","LEVEL UP!","NÍVEL GANHO!","НА СЛЕДУЮЩИЙ УРОВЕНЬ!","升級"),
        new COPY("level_up_level","Level {0} ","Nivel {0}","级别 {0} ","レベル{0}","레벨 {0}","Niveau {0}","Level {0}","Livello {0}","Nível {0}","Уровень {0}","級別 {0} "),
        new COPY("level_up_attack"," + {0} Attack"," + {0} Ataque"," + {0} 攻击","攻撃＋{0}"," + {0} 공격"," + {0} Attaque"," + {0} Attacke"," + {0} Attacco"," + {0} Ataque"," + {0} Атака"," + {0} 攻擊"),
        new COPY("level_up_defense"," + {0} Defense"," + {0} Defensa"," + {0} 防御","防御＋{0}"," + {0} 방어"," + {0} Défense"," + {0} Verteidigung"," + {0} Difesa"," + {0} Defesa"," + {0} Защита"," + {0} 防禦"),
        new COPY("level_up_health"," + {0} Health"," + {0} Salud"," + {0} 健康","体力＋{0}"," + {0} 체력"," + {0} Santé"," + {0} Leben"," + {0} Salute"," + {0} Saúde"," + {0} Здоровье"," + {0} 健康"),
        new COPY("level_up_choose_upgrade","Choose Upgrade","Elegir una mejora","选择升级","アップグレードを選択しよう","업그레이드를 선택하세요.","Choisir de MettreàNiveau","Wähle Upgrade aus","Scegli l' upgrade","Escolhe a melhoria","Выбрать апгрейд","選擇升級"),
        new COPY("loading_1","Warming dragons...","Calentando dragones...","温暖巨龙….","ドラゴンを温め中...","드래곤을 때리고 있어요...","Réchauffement des Dragons","Wärmende Drachen…","Riscaldamento dei draghi ...","Dragões Quentes","Согревание драконов","溫暖巨龍…."),
        new COPY("loading_2","Inking maps...","Esbozando mapas…","输墨地图...","地図をお描き中...","지도를 표시하고 있어요...","Encrage des cartes","Einfärbende Maps…","Scrivere le mappe","Mapas Pintados…","Мазюканье на картах","輸墨地圖..."),
        new COPY("loading_3","Collecting loot","Recolectando el botín","收集战利品","戦利品を収集中…","돈을 모으고 있어요","Collecte de butin","Sammle Beute","Raccolta bottino","A recolher saque","Сбор трофеев","收集戰利品"),
        new COPY("loading_4","Sharpening swords...","Afilando espadas…","磨剑...","剣を研磨中…","검을 갈고 있어요","Aiguisage des sabres","Schwerter schärfen…","Affilatura spade ...","A afiar as espadas…","Заточка мечей","磨劍..."),
        new COPY("loading_5","Practising roars...","Practicando rugidos…","执业道路...","雄叫びの練習中…","울부짓는 것을 연습하고있어요","Pratique des rugissements","Gebrüll üben…","Praticare il ruggito ...","A praticar rugidos…","Тренировка рыка","執業道路..."),
        new COPY("loading_6","Brewing concoctions...","Elaborando brebajes…","酿造调酒...","飲み物を調合中…","술을 제조하고 있어요","Préparation des mélanges","Gebräu brauen…","intrugli di birra ...","A misturar cervejas…","Приготовление бурды","釀造調酒..."),
        new COPY("loading_7","Ironing battle armor...","Planchando la armadura…","熨烫战铠...","鎧を鍛錬中…","전투 무기를 담금질하고 있어요","Repassage de l'armure","Kampfrüstung vereisen…","Preparare le armature da battaglia ...","A engomar a armadura de combate…","Глажка доспехов","熨燙戰鎧..."),
        new COPY("loading_8","Stretching hamstrings...","Estirando tendones…","伸展腿筋...","ふくらはぎのストレッチ中…","햄스트링을 스트레칭하고 있어요","Exercice d'étirements","Oberschenkelmuskulatur strecken…","Stretching dei muscoli posteriori della coscia ...","A alongar os gémeos…","Растягивание сухожилий","伸展腿筋..."),
        new COPY("loading_9","Raising undead...","Levantando a los muertos vivientes…","养小鬼儿...","ゾンビの育成中…","죽지 않은 자를 일으켜 세우고 있어요","Réveiller les morts vivants","Untote erheben…","Soccorrere i morti viventi ...","A criar mortos-vivos…","Превращение в зомби","養小鬼兒..."),
        new COPY("loading_10","Taxing peasants...","Cobrando impuestos a los campesinos...","农民征税...","農民への課税中…","세금을 걷어 들이고 있어요","Imposition des paysans","Bauern strapazieren…","Tassare i contadini ...","A taxar camponeses…","Взимание налогов с крестьян","農民徵稅..."),
        new COPY("iap_coins_title","Buy Coins","Comprar monedas","买硬币","コインを購入","코인 구매","Acheter des Pièces","Coins kaufe","Comprare monete","Comprar Moedas","Купить монеты","買硬幣"),
        new COPY("iam_coins_1","Spare Change","Cambio suelto","零钱","小銭","잔돈","Fournir rechange","Wechselgeld","Spiccioli","Esmola","Сэкономить сдачу","零錢"),
        new COPY("iam_coins_2","Money Bag","Bolsa de dinero","钱袋子","マネーバッグ","돈 가방","Sac d'Argent","Geldbeutel","Borsa dei soldi","Bolsa de Dinheiro","Мешок с деньгами","錢袋子"),
        new COPY("iam_coins_3","Looters Chest","Baúl del botín","抢劫者宝盒","略奪者のチェスト","약탈자의 상자","Pilleurs de la Caisse","Räubertruhe","I saccheggiatori del torace","Arca de Saqueadores","Сундук грабителя","搶劫者寶盒"),
        new COPY("iam_coins_4","The Vault","La bóveda","保险箱","ボールト","금고","Le Coffre","Die Gruft","La cassaforte","O Cofre","Хранилище","保險箱"),
        new COPY("revive_title","Revive?","¿Revivir?","复活？","復活させる？","부활?","Ranimer?","Beleben?","Resuscitare?","Recuperar?","Ожить?","復活？"),
        new COPY("revive_button","Revive","Revivir","复活","復活させる","부활","Ranimer","Beleben?","Resuscitare","Recuperar","Ожить","復活"),
        new COPY("revive_25","Revive 50% Health","Revivir con el 50% de vida","恢复健康50％","50%の体力で復活","50% 체력을 회복합니다.","Retrouver 50% de Santé","Belebe 50% Leben","Ritrovare il 50% Salute","Recuperar 50% de Saúde","Ожил на 50%","恢復健康50％"),
        new COPY("revive_50","Full Health","Plena salud","完全恢复健康","100%の体力で復活","체력 만땅","Retrouver toute sa Santé","Volles Leben","Piena salute","Saúde Completa","Абсолютное здоровье","完全恢復健康"),
        new COPY("revive_text_1","Is this end of our mighty hero?","¿Es éste el fin de nuestro héroe?","我们强大的英雄就这样结束了吗？","我らがヒーローもこれでおしまい？","여기가 전능한 영웅의 끝인가요?","Est-ce la fin de notre puissant héros?","Ist dies das Ende unseres Helden?","E 'questa la fine del nostro eroe possente?","É este o fim do nosso herói poderoso?","Неужели великому герою пришел конец?","我們強大的英雄就這樣結束了嗎？"),
        new COPY("revive_text_2","Does the legend end here?","¿La leyenda termina aquí?","难道传说就这样结束了吗？","ここで伝説が終わってしまうのか？","전설이 여기에서 끝나나요?","La légende va-t-elle s'éteindre maintenant?","Endet die Legende hier?","La leggenda finisce qui?","Será que a lenda termina aqui?","Неужели это конец легенды?","難道傳說就這樣結束了嗎？"),
        new COPY("revive_text_3","It's not too late to save the day","Aún no es tarde para recuperarse","拯救还不算太晚","世界を救うにはまだ遅くはないはず","너무 늦지는 않았아요.","Il n'est pas trop tard pour sauver la journée","Ist noch nicht zu spät um den Tag zu retten","Non è troppo tardi per salvare la giornata","Não é tarde demais para salvar o dia","Ещё не поздно спасти ситуацию","拯救還不算太晚"),
        new COPY("revive_text_4","Don't be a zero. Rise up, be a hero","No seas un cero a la izquierda. Levántate y sé un héroe","不要当狗熊。站起来成为英雄","今こそ立ち上がれ、ヒーロー","0으로 되게 하지 마세요. 올려서 영웅이 되세요","Ne soyez pas nul. Devenez un héros","Sei keine Null. Steh auf, sei ein Held","Non sei uno zero. Alzati, fai l' eroe","Não sejas um zero à esquerda. Levanta-te, sê um herói","Не геройствуй. Поднимайся, веди себя как герой","不要當狗熊。站起來成為英雄"),
        new COPY("revive_text_5","Death is just an inconvenience","La muerte es solo un inconveniente","死亡是件麻烦事","死というものは本当に窮屈なやつだ","죽음은 불편한 것일 뿐이예요","La mort est seulement un obstacle","Tod ist nur eine Unbequemlichkeit","La morte è solo un inconveniente","A morte é só uma inconveniência","Смерть - это небольшое затруднение","死亡是件麻煩事"),
        new COPY("revive_text_6","Don't take defeat lying down","No aceptes la derrota","不要放弃抵抗","やられっぱなしで黙ってるんじゃない","쓰러진 녀석을 때리지마세요","Ne la prenez pas d'une autre manière","Nimm die Niederlage nicht auf dem Boden liegend","Non accettare la sconfitta prostrato","Não aceites a derrota passivamente","Не принимай поражения лежа","不要放棄抵抗"),
        new COPY("revive_text_7","Who the Knight? You the knight","¿Quién es el Caballero? Tú eres el caballero","谁是骑士？你是起始","騎士はどこへ？騎士はここにいるさ","누가 기사야? 당신이군","Qui est le chevalier? Vousêtes le chevalier","Wer ist der Ritter? Du bist der Ritter","Chiéil Cavaliere? Tu sei il cavaliere","Quem é o Cavaleiro? Tu és o cavaleiro","Кто тут рыцарь? Ты тут рыцарь","誰是騎士？你是起始"),
        new COPY("revive_text_8","It was but a flesh wound","Solo ha sido un pequeño corte","它是的，但是是一个新伤口","ただ重傷を負っただけじゃないか","찰과상일 뿐 이었어요","C'était une chair blessée","Es war nur eine Fleischwunde","E 'stata solo una ferita","Era uma ferida aberta","Это была просто поверхностная рана","它是的，但是是一個新傷口"),
        new COPY("revive_text_9","The force is strong in you","La fuerza está en ti","你的力量很强大","君の内にこそ真の力が宿っている","힘이 당신보다 세네요","La force est en vous","Die Kraft in dir ist stark","Hai tanta forza in te","A força é forte em ti","В тебе много силы","你的力量很強大"),
        new COPY("revive_text_10","Victory is within your grasp","La victoria está al alcance de tu mano","胜利在你的恐惧之中","勝利はその手でつかみ取るものだ","승리가 눈앞에 있어요","La victoire estàvotre portée","Der Sieg ist mir greifbar","La vittoria è a portata di mano","A vitória está ao teu alcance","Ты почти дошел до победы","勝利在你的恐懼之中"),
        new COPY("language_translated","English","Español","英文","英語","영어","Français","Englisch","Italiano","Português","Английский","英文"),
        new COPY("weapons_button_upgrade","Upgrade","Mejoras","更新","アップグレード","업그레이드","Améliorer","Upgrade","Upgrade","Atualizar","Апгрейд","更新"),
        new COPY("powerups_title","Powerups","Potenciadores","加能力","パワーアップ","파워업","Pouvoirs","Powerups","Potenziamento","Powerups","Бонусы","加能力"),
        new COPY("weapons_button_maxupgrade","Max Level","Nivel máximo","最大级别","最大レベル","최대레빌","Niveau max","Max Level","Livello Massimo","Nível Max","Макс. Уровень","最大級別"),
        new COPY("game_banner_awesome","AWESOME","INCREÍBLE","太棒了","すごい","훌륭해요","IMPRESSIONNANT","GROSSARTIG","ECCEZIONALE","IMPRESSIONANTE","ПОТРЯСАЮЩЕ","太棒了"),
        new COPY("game_banner_great","GREAT","GENIAL","太好了","素晴らしい","좋아요","GÉNIAL","SUPER","GRANDE","ÓTIMO","КРУТО","太好了"),
        new COPY("game_banner_epic","EPIC","ÉPICO","无敌","完璧だ","서사시","ÉPIQUE","EPISCH","EPICO","ÉPICO","ЭПИЧНО","無敵"),
        new COPY("Bundle_1","Knight Story","Historia del caballero","骑士故事","ナイト・ストーリー","기사이야기","chevalier histoire","Rittergestory","Storia del cavaliere","História do Cavaleiro","История рыцаря","騎士故事"),
        new COPY("Bundle_2","GKS","GKS","最佳骑士故事","GKS","도형핵심시스템","GKS","GSK","GKS","GKS","ИБР","最佳騎士故事"),
        new COPY("Bundle_3","Good Knight Story","La buena historia del caballero","最佳骑士故事","グッド・ナイト・ストーリー","굿기사이야기","Bon Chevalier histoire","Gute Ritterstory","Storia del buon cavaliere","História do Bom Cavaleiro","История бравого рыцаря","最佳騎士故事"),
        new COPY("level_start_collectgems","Collect {0} Gems","Reúne {0} bebidas","收集 {0} 宝石","{0}ジェムを収集","젬 {0} 개를모으세요.","Collecter {0} Boissons","Sammle {0} Juwelen","Raccogliere {0} Gemme","Recolher {0} Jóias","Собрать {0} каменьев","收集 {0} 寶石"),
        new COPY("level_start_collectveggies","Collect {0} Veggies","Reúne {0} verduras","收集 {0} 素食者","{0}個の野菜を収集","채소 {0} 개를모으세요.","Recueillir {0} légumes","Sammle {0} Vegetarier","Raccogliere {0} Verdure","Recolher {0} vegetais","Собрать {0} овощей","收集 {0} 素食者"),
        new COPY("FIREBALLSTORM"," <sprite=4> Attack all enemies ","<sprite=4> Ataque a todos los enemigos"," <sprite=4> 攻击所有敌人","<sprite=4> 全ての敵を攻撃","<sprite=4>모든적을공격하세요","<sprite=4> Attaque tous les ennemis","<sprite=4> Attackiere alle Gegner","<sprite=4> Attacca tutti i nemici","<sprite=4> Ataca todos os inimigos","<sprite=4> Атаковать всех врагов"," <sprite=4> 攻擊所有敵人"),
        new COPY("ICEDAMMULTIPLY","Boost <sprite=5> damage\nfor {0} turns ","Impulsar daño <sprite=5>\n durante {0} turnos","增强 <sprite=5> 伤害 {0} 回合","{0} ターンの間、ダメージが  <sprite=5>  増加する","{0}턴동안<sprite=5>피해를입히세요.","Boost <sprite=5> dommages\n pour {0} tours","Steigere <sprite=5> Schaden für {0} Runden","Attacco <sprite=5> danni\n per {0} giri","Potencia <sprite=5> estragos\n para {0} voltas","Увеличить <sprite=5> разрушения {0} раз","增強 <sprite=5> 傷害 {0} 回合"),
        new COPY("BERSERKER","Double attack\nfor {0} turns","Ataque doble\n durante {0} turnos","双重攻击 {0} 回合","{0} ターンの間、攻撃を2回連続で行なう","더블어택\n {0} 턴동안","Double attaque\n pour {0} tours","Doppelattacke für {0} Runden","doppio attacco\n per {0} giri","Duplo ataque para {0} voltas","Двойная атака {0} раз","雙重攻擊 {0} 回合"),
        new COPY("LIGHTSHIELD","Shield for {0} turns","Blindaje durante {0} turnos","盾牌躲避 {0} 回合","{0}ターンの間、シールドをはる","{0}턴동안방어","Bouclier pour {0} tours","Schutz für {0} Runden","Scudo per {0} giri","Escudo para {0} voltas","Щит на {0} раз","盾牌躲避 {0} 回合"),
        new COPY("POISONENEM","Poison enemy\nfor {0} turns","Envenenar enemigo durante {0} turnos","敌人中毒 {0} 回合","{0}ターンの間、敵を毒状態にする","적에게독뿌리기\n {0} 턴동안","poison ennemi\n pour {0} tours","Vergifte Gegner für {0} Runden","veleno nemico\n per {0} giri","Envenena inimigo para {0} voltas","Отравить врагов {0} раз","敵人中毒 {0} 回合"),
        new COPY("BLIZZARD"," <sprite=5> Attack all enemies","<sprite=5> Ataque a todos los enemigos"," <sprite=5> 攻击所有敌人","<sprite=5>  全ての敵を攻撃","<sprite=5>모든적공격","<sprite=5> Attaque tous les ennemis","<sprite=5> Attackiere alle Gegner","<sprite=5> Attacca tutti i nemici","<sprite=5> Ataca todos os inimigos","<sprite=5> Атаковать всех врагов"," <sprite=5> 攻擊所有敵人"),
        new COPY("HALFDAMAGE","Halve enemy attacks\nfor {0} turns","Reducir a la mitad los ataques enemigos\n para {0} turnos","敌人攻击减半 {0} 回合","{0}ターンの間、敵の攻撃を半分にする","적의공격반으로감소\n \n {0} 턴동안","Réduire de moitié les attaques ennemies\n pour {0} tours","Halbe gegnerische Attacken für {0} Runden","Tagliare a metà gli attacchi nemici\n per {0} giri","Reduz para metade os ataques inimigos para {0} voltas","Уменьшить вражескую атаку наполовину","敵人攻擊減半 {0} 回合"),
        new COPY("LIGHTSTORM"," <sprite=10> Attack all enemies","<sprite=10> Ataque a todos los enemigos"," <sprite=10> 攻击所有敌人","<sprite=10> 全ての敵を攻撃","<sprite=10>모든적공격","<sprite=10> Attaque tous les ennemis","<sprite=10> Attackiere alle Gegner","<sprite=10> Attacca tutti i nemici","<sprite=10> Ataca todos os inimigos","<sprite=10> Атаковать всех врагов"," <sprite=10> 攻擊所有敵人"),
        new COPY("POISONMULTIPLY","Boost <sprite=9> damage\nfor {0} turns ","Impulsar daños <sprite=9>\n durante {0} turnos","增强 <sprite=9> 伤害 {0} 回合","{0}ターンの間、ダメージが <sprite=9> 増加する","{0}턴동안<sprite=9>피해를입히세요.","Boost <sprite=9> dommages\n pour {0} tours","Steigere <sprite=9> Schaden für {0} Runden","Attacco<sprite=9> danni\n per {0} giri","Potenciar <sprite=9> estrado para {0} voltas","Увеличить <sprite=9> разрушения {0} раз","增強 <sprite=9> 傷害 {0} 回合"),
        new COPY("HEALTHBOOST","Refill hero health","Recargar la salud del héroe","补充英雄的健康","ヒーローの体力を補充する","영웅의체력을다시보충하세요.","Remplissage de la santé du héros","Fülle Leben auf","Ricarica la salute dell'eroe","Recarregar saúde do herói","Восстановить здоровье героя","補充英雄的健康"),
        new COPY("FREEZE","Freeze enemy\nfor {0} turns","Congelar enemigo durante {0} turnos","冰冻敌人 {0} 回合","{0}ターンの間、敵を冷凍状態にする","{0} 턴동안 적을얼리세요.","ennemi gel\n pour {0} tours","Friere Gegner für {0} Runden ein","Ferma il nemico\n per {0} giri","Congelar inimigo para {0} voltas","Заморозить врагов {0} раз","冰凍敵人 {0} 回合"),
        new COPY("LIGHTDAMMULTIPLY","Boost <sprite=10> damage\nfor {0} turns ","Impulsar daños <sprite=10> durante {0} turnos","增强 <sprite=10> 伤害 {0} 回合","{0}ターンの間、ダメージが  <sprite=10>  増加する","{0}턴동안<sprite=10>피해를입히세요.","Boost <sprite=10> dommages\n pour {0} tours","Steigere <sprite=10> Schaden für {0} Runden","Attacco<sprite=10> danni\n per {0} giri","Potenciar <sprite=10> estragos para {0} voltas","Увеличить <sprite=10> разрушения {0} раз","增強 <sprite=10> 傷害 {0} 回合"),
        new COPY("ACIDRAIN"," <sprite=9> Attack all enemies ","<sprite=9> Ataque a todos los enemigos"," <sprite=9> 攻击所有敌人","<sprite=9> 全ての敵を攻撃","<sprite=9>모든적공격","<sprite=9> Attaque tous les ennemis","<sprite=9> Attackiere alle Gegner","<sprite=9> Attacca tutti i nemici","<sprite=9> Ataca todos os inimigos","<sprite=9> Атаковать всех врагов"," <sprite=9> 攻擊所有敵人"),
        new COPY("FIREDAMMULTIPLY","Boost <sprite=4> damage\nfor {0} turns ","Impulsar daños <sprite=4> durante {0} turnos","增强 <sprite=4> 伤害 {0} 回合","{0}ターンの間、ダメージが  <sprite=4> 増加する","{0}턴동안<sprite=4>피해를입히세요","Boost <sprite=4> dommages\n pour {0} tours","Steigere <sprite=4> Schaden für {0} Runden","Attacco <sprite=4> danni\n per {0} giri","Potenciar <sprite=4> estragos para {0} voltas","Увеличить <sprite=4> разрушения {0} раз","增強 <sprite=4> 傷害 {0} 回合"),
        new COPY("tavern_1","The Hammered Anvil ","El yunque amartillado","重创的铁砧","ハンマーアンビル","망치질되고있는모루","Le martelé Anvil","Der gehämmerte Amboss","Anvil lo sbronzo","A Bigorna Martelo","Кованая наковальня","重創的鐵砧"),
        new COPY("tavern_2","The Loading Bar","El bar La espera","承重横条","ローディングバー","로딩바","La barre de charge","Der Ladebalken","carico del Bar","A Bar de Carga","Загрузочный бар","承重橫條"),
        new COPY("tavern_3","The Prancing Unicorn","El unicornio encabritado","腾跃的独角兽","プランシングユニコーン","껑충뛰는유니콘","Fringant Unicorn","Das paradierende Unicorn","Il Rampante Unicorno","O Unicórnio Empinado","Гарцующий Единорог","騰躍的獨角獸"),
        new COPY("tavern_4","The Soapy Hand","La mano jabonosa","肥皂手","THE泡だらけの手","비누뭍힌손","Le savonneuse main","Die seifige Hand","La mano insaponata","A Mão Ensaboada","Мыльная рука","肥皂手"),
        new COPY("tavern_5","In and Out Inn","Posada Dentro y fuera","进出酒店","表裏反対の宿","여관출입","In and Out Inn","In and Out Inn","dentro e fuori la locanda","Dentro e Fora Inn","Вход-выход Инн","進出酒店"),
        new COPY("tavern_6","Looters","Saqueadores","打劫者","戦利品","약탈자","pillards","Räuber","I saccheggiatori","Saqueadores","Разбойники","打劫者"),
        new COPY("tavern_7","The Fiddling Monk","El monje quisquilloso","弄虚作假的和尚","THE取るに足らない僧侶","피딩멍크","Le violoneux Monk","Der belanglose Mönch","la scimmia traffichina","O Monge Desonesto","Пустой монах","弄虛作假的和尚"),
        new COPY("tavern_8","The Dragon & Flagon","El dragón y la botella","龙和酒壶","THEドラゴン＆フラゴン","드래곤과플라곤","Le Dragon & Flagon","Der Drache & Krug","Il Drago & la caraffa","O Dragão & Jarro","Дракон и Флакон","龍和酒壺"),
        new COPY("tavern_9","The Merry Wizard","El mago feliz","快活的精灵","THEメリーウィザード","즐거운마법사","L'Assistant Merry","Der fröhliche Zauberer","Il buon mago","O Mago Feliz","Весёлый волшебник","快活的精靈"),
        new COPY("tavern_10","The Stumble Inn","Posada El tropezón","酒店","THE出くわし宿","쓰러져가는여관","Le Stumble Inn","Das Gasthaus","La locanda","O Tropeção Inn","Запинка Инн","酒店"),
        new COPY("tavern_11","The Wobbling Goblin","El duende bamboleante","摆动妖精","THE打ち伸ばした鉄床","비틀거리는고블린","Le Wobbling Goblin","Der taumelnde Kobold","Il folletto oscillante","O Goblin Cambaleante","Вихляющий гоблин","擺動妖精"),
        new COPY("tavern_12","The Meta","La Meta","荟萃","THEよろめきゴブリン","메타","le Meta","Die Meta","la Meta","A Meta","Мета","薈萃"),
        new COPY("tavern_13","The Lusty Minion","El ayudante forzudo","好色爪牙","THE錆びついた子分","건장한하이","Le Lusty Minion","Der muntere Vasall","Il vigoroso Minion","O Minion Robusto","Цветущий миньон","好色爪牙"),
        new COPY("tavern_14","The Belching Beholder","El contemplador de eructos","旁观者","THEげっぷの使い手","트림하는구경꾼","Le Belching Beholder","Der rülpsende Betrachter","L'ascoltatore dei rutti","O Arrotador Vigilante","Скулящий свидетель","旁觀者"),
        new COPY("tavern_15","Moes","Moes","时尚","THEモーズ","모에스","Moes","Moes","Moes","Moes","У Мо","時尚"),
        new COPY("tavern_16","The Mean Spirit","El espíritu mezquino","中庸精神","THE卑劣な精霊","비열한요정","L'Esprit Mean","Der fiese Geist","Lo Spirito medio","O Espírito Médio","Мелкая душонка","中庸精神"),
        new COPY("tavern_17","The Mean Pitcher","El lanzador mezquino","中庸投手","THE卑劣な投手","비열한노점상","Le Pitcher Mean","Der fiese Krug","Il lanciatore medio","O Arremessador Médio","Скупой кувшин","中庸投手"),
        new COPY("tavern_18","The Tavern Name","El nombre de la taberna","酒馆名称","THE酒場の名前","여관이름","Le Tavern Nom","Der Kneipenname","Il nome Taverna","O Nome Taberna","Имя таверны","酒館名稱"),
        new COPY("tavern_19","The Dungeon Bar","El bar Mazmorra","地牢酒吧","THEダンジョンバー","던전바","Le Bar Dungeon","Die Kerkerbar","La barra della prigione","O Bar Masmorra","Бар У темницы","地牢酒吧"),
        new COPY("tavern_20","The Frothy Tankard","La jarra de cerveza espumosa","泡沫坦卡德","THE泡だらけのジョッキ","거품많은컵","Le Frothy Tankard","Das schaumige Seidel","Il boccale schiumoso","A Caneca Espumosa","Пенная кружка","泡沫坦卡德"),
        new COPY("error_novideo","No video recorded","No hay vídeo grabado","无录制视频","ビデオは記録されていません","녹화된비디오가없습니다.","Aucune vidéo enregistrée","Kein Video aufgenommen","Nessun video registrato","Nenhum vídeo gravado","Нет записанных видео","無錄製視頻"),
        new COPY("error_nointernet","We couldn't connect to the internet","No hemos podido conectarnos a internet","我们无法连接到互联网","インターネットに接続できませんでした","인터넷에연결할수없습니다.","Nous ne pouvions pas se connecter à Internet","Keine Verbindung zum Internet möglich","Non possiamo connetterci a Internet","Não conseguimos conectar à internet","Нам не удалось подключиться к интернету","我們無法連接到互聯網"),
        new COPY("error_noshop","We couldn't connect to the internet","No hemos podido conectarnos a internet","我们无法连接到互联网","インターネットに接続できませんでした","인터넷에연결할수없습니다.","Nous ne pouvions pas se connecter à Internet","Keine Verbindung zum Internet möglich","Non possiamo connetterci a Internet","Não conseguimos conectar à internet","Нам не удалось подключиться к интернету","我們無法連接到互聯網"),
        new COPY("weapon_unlocked_title","Buy","Comprar","购买","購入","구매","Acheter","Kaufen","Acquista","Comprar","Купить","購買"),
        new COPY("button_refill","Refill","Rellenar","充值","補充","재충전","Recharge","Aufladen","Ricarica","Recarregar","Дозаправить","充值"),
        new COPY("tap_to_continue","TAP TO CONTINUE","TOCA PARA CONTINUAR","点击继续","続けるには押してください","탭하여계속하세요.","TAP POUR CONTINUER","TIPPEN ZUM WEITERMACHEN","TOCCA PER CONTINUARE","CLICA PARA CONTINUAR","НАЖАТЬ, ЧТОБЫ ПРОДОЛЖИТЬ","點擊繼續"),
        new COPY("critical_hit","Critical Hit","Golpe crítico","致命一击","クリティカルヒット","크리티컬히트","Coup critique","Kritischer Treffer","Colpo critico","Dano Crítico","Критический удар","致命一擊"),
        new COPY("no_network_header","Sorry we could not connect to the internet","Lo sentimos, no hemos podido conectarnos a internet","对不起，我们无法连接到互联网","申し訳ありませんが、インターネットに接続できませんでした","죄송해요.인터넷에연결할수없었어요.","Désolé, nous ne pouvions pas se connecter à Internet","Sorry, keine Verbindung zum Internet möglich","Siamo spiacenti ma non possiamo connetterci a Internet","Desculpa, não conseguimos conectar à internet","К сожалению, нам не удалось подключиться к интернету","對不起，我們無法連接到互聯網"),
        new COPY("no_network_message","Sorry we could not connect to the App store. Please try again later","Lo sentimos, no hemos podido conectarnos a la App Store. Por favor, inténtalo de nuevo más tarde","对不起，我们无法连接到App Store。请稍后再试","申し訳ありませんが、Appストアに接続できませんでした。後でもう一度お試しください","죄송해요.앱스토어에연결할수없었어요.나중에다시시도해주세요.","Désolé, nous ne pouvions pas se connecter à l'App Store. Veuillez réessayer plus tard","Sorry, keine Verbindung zum App Store möglich. Versuche es später nochmal","Siamo spiacenti, non possiamo collegarci ad App Store. Per favore riprova più tardi","Desculpa, não conseguimos conectar à App Store. Tenta novamente mais tarde.","К сожалению, нам не удалось соединиться с App store. Повторите попытку позднее","對不起，我們無法連接到App Store。請稍後再試"),
        new COPY("no_store_header","Sorry we could not connect to the App store. Please try again later","Lo sentimos, no hemos podido conectarnos a la App Store. Por favor, inténtalo de nuevo más tarde","对不起，我们无法连接到App Store。请稍后再试","申し訳ありませんが、Appストアに接続できませんでした。後でもう一度お試しください","죄송해요.앱스토어에연결할수없었어요.나중에다시시도해주세요.","Désolé, nous ne pouvions pas se connecter à l'App Store. Veuillez réessayer plus tard","Sorry, keine Verbindung zum App Store möglich. Versuche es später nochmal","Siamo spiacenti, non possiamo collegarci ad App Store. Per favore riprova più tardi","Desculpa, não conseguimos conectar à App Store. Tenta novamente mais tarde.","К сожалению, нам не удалось соединиться с App store. Повторите попытку позднее","對不起，我們無法連接到App Store。請稍後再試"),
        new COPY("no_store_message","Sorry we could not connect to the App store. Please try again later","Lo sentimos, no hemos podido conectarnos a la App Store. Por favor, inténtalo de nuevo más tarde","对不起，我们无法连接到App Store。请稍后再试","申し訳ありませんが、Appストアに接続できませんでした。後でもう一度お試しください","죄송해요.앱스토어에연결할수없었어요.나중에다시시도해주세요.","Désolé, nous ne pouvions pas se connecter à l'App Store. Veuillez réessayer plus tard","Sorry, keine Verbindung zum App Store möglich. Versuche es später nochmal","Siamo spiacenti, non possiamo collegarci ad App Store. Per favore riprova più tardi","Desculpa, não conseguimos conectar à App Store. Tenta novamente mais tarde.","К сожалению, нам не удалось соединиться с App store. Повторите попытку позднее","對不起，我們無法連接到App Store。請稍後再試"),
        new COPY("end_of_game_screen","To be continued...","Continuará...","未完待续...","つづく...","다음에계속…","À suivre...","Fortsetzung folgt…","Continua...","Continua...","Продолжение следует","待續..."),
        new COPY("iap_result_purchased_header","Transaction complete","Transacción completada","交易完成","手続きが完了しました","처리가완료되었습니다.","Transaction complète","Transaktion abgeschlossen","transazione completata","Transação completa","Транзакция завершена","交易完成"),
        new COPY("iap_result_deferred_header","Transaction deferred","Transacción aplazada","交易延期","手続きが延期されました","처리가지연되었습니다.","Transaction différée","Transaktion verschoben","operazione rinviata","Transação adiada","Транзакция отложена","交易延期"),
        new COPY("iap_result_failed_header","Transaction failed","Transacción fallida","交易失败","手続きが失敗しました","처리에실패하였습니다.","La transaction a échoué","Transaktion fehlgeschlagen","transazione fallita","Falha na transação","Транзакция не удалась","交易失敗"),
        new COPY("iap_result_purchased","Your purchase was successfully completed","Tu compra ha sido completada con éxito","您的购买已成功完成","購入が正常に完了しました","성공적으로구매가완료되었습니다.","Votre achat a été complété avec succès","Ihr Kauf wurde erfolgreich abgeschlossen","L'acquisto è stato completato con successo","A sua compra foi concluída com sucesso","Ваша покупка была успешно завершена","您的購買已成功完成"),
        new COPY("iap_result_deferred","Your purchase is awaiting completion","Tu compra está pendiente de ser completada","您购买的等待完成","購入の完了を待っています","구매하신것을처리중에있습니다.","Votre achat est en attente d'achèvement","Ihr Kauf wird beendet","L'acquisto è in attesa di completamento","A sua compra está a aguardar conclusão","Ваша покупка ожидает завершения","您購買的等待完成"),
        new COPY("iap_result_failed","This transaction could not be completed","Esta operación no ha podido ser completada","本次交易无法完成","この手続きを完了できませんでした","처리가완료되지못했습니다.","Cette opération n'a pas pu être terminée","Diese Transaktion konnte nicht abgeschlossen werden","Questa operazione non può essere completata","Esta operação não pôde ser concluída","Эта сделка не может быть завершена","本次交易無法完成"),
        new COPY("notify_first_request","Would you like to receive a notification when your next gift is ready?","¿Te gustaría recibir una notificación cuando tu próximo regalo esté listo?","你想收到通知时，你的下一个礼物准备好了吗？","次の商品の準備ができたときに通知を受信しますか？","다음선물이준비되었을때알림받기를원하시나요?","Voulez-vous recevoir une notification lorsque votre prochain cadeau est prêt?","Möchtest du eine Benachrichtigung erhalten, sobald dein nächstes Geschenk bereit ist?","Vorresti ricevere una notifica quando il tuo prossimo regalo è pronto?","Gostarias de receber uma notificação quando o teu próximo presente estiver pronto?","Тебе бы хотелось получить уведомление, когда твой следующий подарок будет готов?","你想收到通知時，你的下一個禮物準備好了嗎？"),
        new COPY("notify_next","Would you like to recieve notifications when your gifts are ready?","¿Te gustaría seguir recibiendo notificaciones cuando tus regalos estén listos?","你想继续接收通知时你的礼物准备好了吗？","商品の準備ができた時に通知を受信しますか？","선물이준비되었을때알림받기를원하시나요?","Voulez-vous continuer à recevoir des notifications lorsque vos cadeaux sont prêts?","Möchtest du Benachrichtigungen erhalten, sobald deine nächsten Geschenke bereit sind?","Vorresti ricevere notifiche quando i tuoi regali sono pronti?","Gostarias de receber uma notificação quando os teus presentes estiverem prontos?","Тебе бы хотелось получать уведомления, когда твои следующие подарки будут готовы?","你想繼續接收通知時你的禮物準備好了嗎？"),
        new COPY("notify_yes","Yes please","Sí, por favor","你说的对","はい、お願いします","네.그렇게해주세요","Oui bien sûr","Ja, bitte","si, per favore","Sim, por favor","Да, пожалуйста","你說的對"),
        new COPY("notify_no","No ","No","没有机会","いいえ","아니오","Aucune chance","Nein","Nessuna possibilità","Não","Нет","沒有機會"),
        new COPY("notify_message","You have a Mystery Gift to collect!","¡Tienes un regalo misterioso esperándote!","你有天赋的好骑士物语等着你","ミステリープレゼントがあります","미스터리선물을받았습니다","Vous avez un cadeau vous attend dans Good Knight histoire","Es gibt da ein geheimes Geschenk für dich","Hai un dono misterioso da andare a prendere","Tens um Presente Mistério para recolher!","Тебя ожидает Загадочный Подарок!","你有天賦的好騎士物語等著你"),
        new COPY("notify_message1","Time to collect your free gift","Es el momento de conseguir tu regalo gratuito","领取您的免费赠送的时间","無料プレゼントを受け取る事ができます","무료선물을모을시간입니다","Temps de recueillir votre cadeau gratuit","Zeit das Geschenk einzusammeln","tempo di prendere il tuo regalo","Hora de recolher o teu presente grátis","Пришло время забрать загадочный подарок","你有天賦的好騎士物語等著你"),
        new COPY("notify_message2","Your free gift awaits you","Tu regalo gratuito te está esperando","你的免费礼物等着你","無料プレゼント贈呈中","선물이당신을기다리고있습니다","Votre cadeau gratuit vous attend","Dein Geschenk wartet auf dich","Il tuo regalo ti aspetta","O teu presente grátis espera por ti","Твой бесплатный подарок ждёт тебя","你有天賦的好騎士物語等著你"),
        new COPY("notify_message3","Collect your free gift now!","¡Colecta tu regalo gratuito ahora!","现在领取免费礼物！","今、無料ギフトを集めよう！","지금무료선물을모으세요!","Veuillez recueillir votre cadeau gratuit maintenant !","Sammle jetzt dein Geschenk ein!","Vai a prendere adesso il tuo regalo","Recolhe o teu presente grátis agora!","Забери свой бесплатный подарок прямо сейчас!","你有天賦的好騎士物語等著你"),
        new COPY("notify_message4","Lucky you! You have a free gift to collect","¡Qué suerte! Tienes un regalo gratuito que colectar","你真幸运！你有等待领取的免费礼物","ラッキー！無料プレゼント贈呈","행운이네요!무료선물을받았습니다","Quelle chance ! Vous avez un cadeau gratuit à recueillir","Oh du Glücklicher! Es gibt da ein Geschenk für dich","Che fortuna! Hai un regalo da prendere","Sortudo! Tens um presente grátis para recolher","Счастливчик! Ты можешь забрать свой бесплатный подарок","你有天賦的好騎士物語等著你"),
        new COPY("notify_message5","Free gift! Free gift! Hoorah for free gifts!","¡Regalo gratuito! ¡Regalo gratuito! ¡Un hurra por los regalos gratis!","免费礼物！免费礼物！免费大礼！","無料プレゼント！無料プレゼント！やったー！無料プレゼント","무료선물!무료선물!우와정말좋은무료선물!","Un cadeau gratuit ! Un cadeau gratuit ! Vive les cadeaux gratuit","Geschenk! Geschenk! Hurra ein Geschenk!","Regalo gratis! Regalo gratis! Evviva i regali gratis!","Presente Grátis! Presente Grátis! Viva os presentes grátis!","Бесплатный подарок! Бесплатный подарок! Ура бесплатному подарку!","你有天賦的好騎士物語等著你"),
        new COPY("mystery_gift_offline","off-line","desconectado","没有互联网","オフライン","오프라인","hors ligne","offline","disconnesso","off-line","не в сети","沒有互聯網"),
        new COPY("mystery_gift_offline_claim","Gifts Require Internet","Regalos requieren Internet","礼品要求互联网","\nギフトは、インターネットを必要とします","선물은 인터넷을 필요","Cadeaux Exiger Internet","Geschenke erfordern Internet","Articoli da regalo richiedono Internet","Presentes Exigir Internet","Подарки требуется подключение к Интернету","禮品要求互聯網"),
        new COPY("mystery_gift_offline_internet","Connecting to server, please wait","Conectando con el servidor, por favor espere","连接到服务器，请稍候","サーバーへの接続は、お待ちください","서버에 연결, 기다려주십시오","Connexion au serveur, s'il vous plaît patienter","Verbindung mit dem Server, bitte warten","Connessione al server, attendere prego","Conectando-se ao servidor, por favor espere","Подключение к серверу, пожалуйста, подождите","連接到服務器，請稍候"),
        new COPY("options_button_restart","Restart game","Reinicia el juego","重新启动游戏","再起動ゲーム","다시 게임","Redémarrer jeu","Spiel neustarten","gioco restart","jogo Restart","Перезапустите игру","重新啟動遊戲 "),


        new COPY("options_button_achievements","Achievements","Logros","成就","実績","업적","Réalisations","Erfolge ","realizzazioni","realizações ","Достижения ","成就 "),
        new COPY("options_button_logout_achieve","Logout","Cerrar sesión","登出","ログアウト","로그 아웃","Se déconnecter","Ausloggen ","Disconnettersi","Sair","Выйти","登出 "),
        new COPY("options_button_login_achieve","Login","Iniciar sesión","登录","ログイン","로그인","S'identifier","Anmeldung","Accesso","Entrar","Авторизоваться","登錄")
        };
        /// <summary>
        /// The field initializers for updated, labels and _rows run before this body, so the sheet
        /// is fully populated by the time the constructor returns. Callers have no separate load
        /// step to run before using it.
        /// </summary>
        public SheetCOPY() {
        }
        /// <summary>
        /// Each call creates a new enumerator positioned before the first row. Nested or repeated
        /// foreach loops over one sheet therefore keep separate positions and do not disturb each
        /// other.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            // Passes the sheet itself, not a copy of _rows, so the enumerator reads the same array
            // that the indexers and properties read.
            return new SheetEnumerator( this );
        }
        /// <summary>
        /// The row count comes straight from the array: 199 for the rows above, so valid integer
        /// indices run from 0 to 198. If the array were empty, this would be 0.
        /// </summary>
        public int Length {
            get {
                return _rows.Length;
            }
        }
        /// <summary>
        /// Positional access with no range check of its own. this[0] returns the same object as
        /// logo_good and this["logo_good"]. this[-1] or this[199] throws IndexOutOfRangeException
        /// from the array access, so use Length to bound loops.
        /// </summary>
        public COPY this[int idx] {
            get {
                return _rows[idx];
            }
        }
        /// <summary>
        /// Finds a row by key with a linear scan from index 0, so a miss costs all 199 comparisons
        /// and the first match wins. For example, "level_start_collectgems" appears at rows 52 and
        /// 128; this indexer returns row 52, and row 128 can only be reached through
        /// level_start_collectgems01 or this[128]. A key with no matching row returns null, so
        /// callers must check the result before using it.
        /// </summary>
        public COPY this[string id] {
            get {
                // Scans in array order, so the number of comparisons equals the matching row's
                // index plus one: "home_start" matches on the fifth comparison (rows 0 to 4).
                for( int a = 0; a < _rows.Length; a++ ) {
                    // String == compares values ordinally and is case-sensitive. "home_start"
                    // matches row 4, but "Home_Start", or "home_start" with a trailing space, does
                    // not. A null id matches no row unless a row's did is itself null.
                    if( _rows[a].did == id ) {
                        return _rows[a];
                    }
                }
                // Reached only after every row has been compared without a match. The result is
                // null rather than an exception, so an unknown key shows up as a
                // NullReferenceException wherever the caller first uses the result without
                // checking it.
                return null;
            }
        }
        /// <summary>
        /// Returns the field itself, not a copy. Writing result[4] = x replaces the row that
        /// home_start, this[4] and enumeration return from then on, for this instance only.
        /// </summary>
        public COPY[] ToArray() {
            return _rows;
        }
        /// <summary>
        /// Each named property returns the row at a hard-coded index rather than looking up its
        /// key. That costs a single array access, but the result is correct only while row 0 is the
        /// logo_good row. The object returned is the same one that this["logo_good"] finds.
        /// </summary>
        public COPY logo_good {
            get {
                return _rows[0];
            }
        }
        public COPY logo_knight {
            get {
                return _rows[1];
            }
        }
        public COPY logo_story {
            get {
                return _rows[2];
            }
        }
        /// <summary>
        /// Index 3. Its texts contain \n escapes, which the compiler turns into newline characters.
        /// The columns differ in where the breaks fall: the es, fr and de texts have none, while en
        /// and it have several. Layout must therefore cope with both single-line and multi-line
        /// values from one row.
        /// </summary>
        public COPY splash_event {
            get {
                return _rows[3];
            }
        }
        /// <summary>
        /// Index 4. The key lookup reaches this row on its fifth comparison; a key near the end,
        /// such as options_button_login_achieve, takes 199.
        /// </summary>
        public COPY home_start {
            get {
                return _rows[4];
            }
        }
        /// <summary>
        /// First of six credit rows at indices 5 to 10. The properties through credits_music follow
        /// the array one row at a time, so each index is the previous one plus one.
        /// </summary>
        public COPY credits_title {
            get {
                return _rows[5];
            }
        }
        public COPY credits_gamedesign {
            get {
                return _rows[6];
            }
        }
        public COPY credits_graphics {
            get {
                return _rows[7];
            }
        }
        public COPY credits_programming {
            get {
                return _rows[8];
            }
        }
        public COPY credits_writing {
            get {
                return _rows[9];
            }
        }
        public COPY credits_music {
            get {
                return _rows[10];
            }
        }
        /// <summary>
        /// Index 11 opens the options block, which runs without interruption to options_button_back
        /// at 31. Later options rows (195 to 198) sit elsewhere.
        /// </summary>
        public COPY options_title {
            get {
                return _rows[11];
            }
        }
        public COPY options_music {
            get {
                return _rows[12];
            }
        }
        public COPY options_soundeffects {
            get {
                return _rows[13];
            }
        }
        public COPY options_pushnotifications {
            get {
                return _rows[14];
            }
        }
        public COPY options_button_language {
            get {
                return _rows[15];
            }
        }
        /// <summary>
        /// First of twelve language-name rows, indices 16 to 27. Each holds one language's name
        /// written in every column; for example, row 17 gives "Spanish" in en and "Español" in es.
        /// </summary>
        public COPY options_button_english {
            get {
                return _rows[16];
            }
        }
        public COPY options_button_spanish {
            get {
                return _rows[17];
            }
        }
        public COPY options_button_french {
            get {
                return _rows[18];
            }
        }
        public COPY options_button_german {
            get {
                return _rows[19];
            }
        }
        /// <summary>
        /// Rows 20 and 21 share the en text "Chinese" and differ in es ("Chino simplificado" and
        /// "Chino tradicional"). They can't be told apart by their en text, only by key, property
        /// or index.
        /// </summary>
        public COPY options_button_chinesesimplified {
            get {
                return _rows[20];
            }
        }
        public COPY options_button_chinesetraditional {
            get {
                return _rows[21];
            }
        }
        public COPY options_button_arabic {
            get {
                return _rows[22];
            }
        }
        public COPY options_button_russian {
            get {
                return _rows[23];
            }
        }
        public COPY options_button_korean {
            get {
                return _rows[24];
            }
        }
        public COPY options_button_japanese {
            get {
                return _rows[25];
            }
        }
        public COPY options_button_portuguese {
            get {
                return _rows[26];
            }
        }
        public COPY options_button_italian {
            get {
                return _rows[27];
            }
        }
        /// <summary>
        /// Index 28. button_ok at 74 is a separate row with its own key and its own object, so
        /// changing the text of one row leaves the other untouched.
        /// </summary>
        public COPY options_button_ok {
            get {
                return _rows[28];
            }
        }
        public COPY options_button_watchmovie {
            get {
                return _rows[29];
            }
        }
        public COPY options_button_help {
            get {
                return _rows[30];
            }
        }
        public COPY options_button_back {
            get {
                return _rows[31];
            }
        }
        /// <summary>
        /// Index 32 begins the map rows, which run from 32 to 36.
        /// </summary>
        public COPY map_weapons {
            get {
                return _rows[32];
            }
        }
        public COPY map_powerups {
            get {
                return _rows[33];
            }
        }
        public COPY map_mysterygift {
            get {
                return _rows[34];
            }
        }
        /// <summary>
        /// Index 35. Its texts carry a {0} placeholder in the composite-format style of
        /// string.Format. The ja column puts the placeholder first ("{0}で次の…"), so the value has to
        /// be substituted into the text rather than appended to it.
        /// </summary>
        public COPY map_nextmysterygift {
            get {
                return _rows[35];
            }
        }
        /// <summary>
        /// Index 36. The en text is "Next Life In {0} " with a space after the placeholder, and
        /// that trailing space is part of the stored value.
        /// </summary>
        public COPY map_nextlifein {
            get {
                return _rows[36];
            }
        }
        /// <summary>
        /// Weapon rows occupy 37 to 43. weapons_button_upgrade (119) and weapons_button_maxupgrade
        /// (121) come much later, so a range over 37 to 43 does not cover every weapon row.
        /// </summary>
        public COPY weapons_title {
            get {
                return _rows[37];
            }
        }
        public COPY weapons_sell_title {
            get {
                return _rows[38];
            }
        }
        public COPY weapons_sell_small_button {
            get {
                return _rows[39];
            }
        }
        /// <summary>
        /// Index 40. weapons_button_upgrade at 119 is a separate row, and their en texts differ
        /// only in case ("UPGRADE" and "Upgrade").
        /// </summary>
        public COPY weapons_upgrade {
            get {
                return _rows[40];
            }
        }
        public COPY weapons_equip {
            get {
                return _rows[41];
            }
        }
        public COPY weapons_button_equip {
            get {
                return _rows[42];
            }
        }
        public COPY weapons_button_equipped {
            get {
                return _rows[43];
            }
        }
        /// <summary>
        /// Index 44 starts the level-start rows, which run to level_start_collectfancygems at 53.
        /// Two more rows with the level_start prefix sit at 128 and 129.
        /// </summary>
        public COPY level_start_title {
            get {
                return _rows[44];
            }
        }
        public COPY level_start_goals {
            get {
                return _rows[45];
            }
        }
        public COPY level_start_enemies {
            get {
                return _rows[46];
            }
        }
        public COPY level_start_button_tobattle {
            get {
                return _rows[47];
            }
        }
        /// <summary>
        /// Index 48. The {0} placeholder takes the count: string.Format with the en text and 3
        /// gives "Defeat 3 Monsters".
        /// </summary>
        public COPY level_start_defeatmonsters {
            get {
                return _rows[48];
            }
        }
        public COPY level_start_collectkeys {
            get {
                return _rows[49];
            }
        }
        public COPY level_start_collectales {
            get {
                return _rows[50];
            }
        }
        public COPY level_start_collectmeat {
            get {
                return _rows[51];
            }
        }
        /// <summary>
        /// Index 52. The key lookup returns this row for "level_start_collectgems" because it is
        /// scanned before row 128, which has the same key but different text in some columns (es,
        /// ja, ko and fr).
        /// </summary>
        public COPY level_start_collectgems {
            get {
                return _rows[52];
            }
        }
        public COPY level_start_collectfancygems {
            get {
                return _rows[53];
            }
        }
        /// <summary>
        /// Pause rows, indices 54 to 58, in the order title, music, sound effects, resume, exit.
        /// </summary>
        public COPY game_paused_title {
            get {
                return _rows[54];
            }
        }
        public COPY game_paused_music {
            get {
                return _rows[55];
            }
        }
        public COPY game_paused_sound_effects {
            get {
                return _rows[56];
            }
        }
        public COPY game_paused_resume {
            get {
                return _rows[57];
            }
        }
        public COPY game_paused_exit {
            get {
                return _rows[58];
            }
        }
        /// <summary>
        /// Index 59. tap_to_continue at 169 has the same en text but is its own row, so each
        /// property returns only its own object.
        /// </summary>
        public COPY game_click_to_continue {
            get {
                return _rows[59];
            }
        }
        public COPY victory_title {
            get {
                return _rows[60];
            }
        }
        public COPY victory_xpwin {
            get {
                return _rows[61];
            }
        }
        public COPY level_complete_title {
            get {
                return _rows[62];
            }
        }
        /// <summary>
        /// Index 63. Formatting the en text with 1200 gives "Best Score 1200 ", keeping the stored
        /// trailing space.
        /// </summary>
        public COPY level_complete_bestscore {
            get {
                return _rows[63];
            }
        }
        public COPY level_complete_reward {
            get {
                return _rows[64];
            }
        }
        public COPY level_complete_button_doublecoins {
            get {
                return _rows[65];
            }
        }
        /// <summary>
        /// Item-unlock rows run from 66 to 73. The receive rows at 68 to 72 carry a {0} placeholder
        /// in en, and row 73 has none.
        /// </summary>
        public COPY item_unlocked_title {
            get {
                return _rows[66];
            }
        }
        public COPY item_unlocked_yourgift {
            get {
                return _rows[67];
            }
        }
        public COPY item_unlocked_receiveitem {
            get {
                return _rows[68];
            }
        }
        public COPY item_unlocked_receiveweapon {
            get {
                return _rows[69];
            }
        }
        /// <summary>
        /// Index 70. Formatting the en text with 100 gives "You have received 100 Coins!", while
        /// the ja text puts {0} before コイン, which is why substitution by position matters.
        /// </summary>
        public COPY item_unlocked_receivecoins {
            get {
                return _rows[70];
            }
        }
        public COPY item_unlocked_receivegems {
            get {
                return _rows[71];
            }
        }
        public COPY item_unlocked_receivepowerup {
            get {
                return _rows[72];
            }
        }
        public COPY item_unlocked_receiveupgrade {
            get {
                return _rows[73];
            }
        }
        /// <summary>
        /// Index 74 sits between the item-unlock rows and the luck rows, which is why the first
        /// luck row is at 75.
        /// </summary>
        public COPY button_ok {
            get {
                return _rows[74];
            }
        }
        /// <summary>
        /// Eight luck rows at consecutive indices 75 to 82. item_unlocked_luck_n is this[74 + n]
        /// for n from 1 to 8; for example, item_unlocked_luck_5 is 79. This holds only while the
        /// array order stays as written.
        /// </summary>
        public COPY item_unlocked_luck_1 {
            get {
                return _rows[75];
            }
        }
        public COPY item_unlocked_luck_2 {
            get {
                return _rows[76];
            }
        }
        public COPY item_unlocked_luck_3 {
            get {
                return _rows[77];
            }
        }
        public COPY item_unlocked_luck_4 {
            get {
                return _rows[78];
            }
        }
        public COPY item_unlocked_luck_5 {
            get {
                return _rows[79];
            }
        }
        public COPY item_unlocked_luck_6 {
            get {
                return _rows[80];
            }
        }
        public COPY item_unlocked_luck_7 {
            get {
                return _rows[81];
            }
        }
        public COPY item_unlocked_luck_8 {
            get {
                return _rows[82];
            }
        }
        /// <summary>
        /// Level-up rows run from 83 to 88.
        /// </summary>
        public COPY level_up_title {
            get {
                return _rows[83];
            }
        }
        public COPY level_up_level {
            get {
                return _rows[84];
            }
        }
        /// <summary>
        /// Index 85. The en text begins with a space (" + {0} Attack"), while ja puts the word
        /// first ("攻撃＋{0}"). Any trimming or concatenation has to allow for both forms.
        /// </summary>
        public COPY level_up_attack {
            get {
                return _rows[85];
            }
        }
        public COPY level_up_defense {
            get {
                return _rows[86];
            }
        }
        public COPY level_up_health {
            get {
                return _rows[87];
            }
        }
        public COPY level_up_choose_upgrade {
            get {
                return _rows[88];
            }
        }
        /// <summary>
        /// Ten loading rows at 89 to 98. loading_n maps to index 88 + n, so loading_10 is 98.
        /// </summary>
        public COPY loading_1 {
            get {
                return _rows[89];
            }
        }
        public COPY loading_2 {
            get {
                return _rows[90];
            }
        }
        public COPY loading_3 {
            get {
                return _rows[91];
            }
        }
        public COPY loading_4 {
            get {
                return _rows[92];
            }
        }
        public COPY loading_5 {
            get {
                return _rows[93];
            }
        }
        public COPY loading_6 {
            get {
                return _rows[94];
            }
        }
        public COPY loading_7 {
            get {
                return _rows[95];
            }
        }
        public COPY loading_8 {
            get {
                return _rows[96];
            }
        }
        public COPY loading_9 {
            get {
                return _rows[97];
            }
        }
        public COPY loading_10 {
            get {
                return _rows[98];
            }
        }
        /// <summary>
        /// Index 99, followed by four rows at 100 to 103 whose keys use the prefix iam_coins.
        /// Looking up "iap_coins_1" finds no row and returns null.
        /// </summary>
        public COPY iap_coins_title {
            get {
                return _rows[99];
            }
        }
        public COPY iam_coins_1 {
            get {
                return _rows[100];
            }
        }
        public COPY iam_coins_2 {
            get {
                return _rows[101];
            }
        }
        public COPY iam_coins_3 {
            get {
                return _rows[102];
            }
        }
        public COPY iam_coins_4 {
            get {
                return _rows[103];
            }
        }
        /// <summary>
        /// Revive rows run from 104 to 117: title, button, two health-option rows, then ten text
        /// rows.
        /// </summary>
        public COPY revive_title {
            get {
                return _rows[104];
            }
        }
        public COPY revive_button {
            get {
                return _rows[105];
            }
        }
        public COPY revive_25 {
            get {
                return _rows[106];
            }
        }
        public COPY revive_50 {
            get {
                return _rows[107];
            }
        }
        /// <summary>
        /// revive_text_n is this[107 + n] for n from 1 to 10, so revive_text_10 is 117.
        /// </summary>
        public COPY revive_text_1 {
            get {
                return _rows[108];
            }
        }
        public COPY revive_text_2 {
            get {
                return _rows[109];
            }
        }
        public COPY revive_text_3 {
            get {
                return _rows[110];
            }
        }
        public COPY revive_text_4 {
            get {
                return _rows[111];
            }
        }
        public COPY revive_text_5 {
            get {
                return _rows[112];
            }
        }
        public COPY revive_text_6 {
            get {
                return _rows[113];
            }
        }
        public COPY revive_text_7 {
            get {
                return _rows[114];
            }
        }
        public COPY revive_text_8 {
            get {
                return _rows[115];
            }
        }
        public COPY revive_text_9 {
            get {
                return _rows[116];
            }
        }
        public COPY revive_text_10 {
            get {
                return _rows[117];
            }
        }
        public COPY language_translated {
            get {
                return _rows[118];
            }
        }
        public COPY weapons_button_upgrade {
            get {
                return _rows[119];
            }
        }
        public COPY powerups_title {
            get {
                return _rows[120];
            }
        }
        public COPY weapons_button_maxupgrade {
            get {
                return _rows[121];
            }
        }
        /// <summary>
        /// Banner rows at 122 to 124.
        /// </summary>
        public COPY game_banner_awesome {
            get {
                return _rows[122];
            }
        }
        public COPY game_banner_great {
            get {
                return _rows[123];
            }
        }
        public COPY game_banner_epic {
            get {
                return _rows[124];
            }
        }
        /// <summary>
        /// Bundle rows at 125 to 127. Their keys start with an upper-case B, and because the key
        /// comparison is case-sensitive, "bundle_1" finds nothing.
        /// </summary>
        public COPY Bundle_1 {
            get {
                return _rows[125];
            }
        }
        public COPY Bundle_2 {
            get {
                return _rows[126];
            }
        }
        public COPY Bundle_3 {
            get {
                return _rows[127];
            }
        }
        /// <summary>
        /// The property name ends in 01, but the key of row 128 is "level_start_collectgems", the
        /// same as row 52's. The string indexer therefore never returns this row; this property or
        /// this[128] is the only way to reach it. Looking up "level_start_collectgems01" by key
        /// returns null.
        /// </summary>
        public COPY level_start_collectgems01 {
            get {
                return _rows[128];
            }
        }
        public COPY level_start_collectveggies {
            get {
                return _rows[129];
            }
        }
        /// <summary>
        /// Index 130 begins fourteen rows, 130 to 143, with upper-case keys. Their texts embed tags
        /// such as &lt;sprite=4&gt; and \n newlines. This class stores the tags as plain characters
        /// and does not interpret them.
        /// </summary>
        public COPY FIREBALLSTORM {
            get {
                return _rows[130];
            }
        }
        public COPY ICEDAMMULTIPLY {
            get {
                return _rows[131];
            }
        }
        public COPY BERSERKER {
            get {
                return _rows[132];
            }
        }
        public COPY LIGHTSHIELD {
            get {
                return _rows[133];
            }
        }
        public COPY POISONENEM {
            get {
                return _rows[134];
            }
        }
        public COPY BLIZZARD {
            get {
                return _rows[135];
            }
        }
        /// <summary>
        /// Index 136. The en text has {0} and the ru column has none. string.Format ignores
        /// arguments that the format string does not use, so formatting works for every column here
        /// and returns the ru text unchanged.
        /// </summary>
        public COPY HALFDAMAGE {
            get {
                return _rows[136];
            }
        }
        public COPY LIGHTSTORM {
            get {
                return _rows[137];
            }
        }
        public COPY POISONMULTIPLY {
            get {
                return _rows[138];
            }
        }
        /// <summary>
        /// Index 139 is the only row among 130 to 143 with neither a {0} placeholder nor a sprite
        /// tag, so it can be shown without any substitution.
        /// </summary>
        public COPY HEALTHBOOST {
            get {
                return _rows[139];
            }
        }
        public COPY FREEZE {
            get {
                return _rows[140];
            }
        }
        public COPY LIGHTDAMMULTIPLY {
            get {
                return _rows[141];
            }
        }
        public COPY ACIDRAIN {
            get {
                return _rows[142];
            }
        }
        public COPY FIREDAMMULTIPLY {
            get {
                return _rows[143];
            }
        }
        /// <summary>
        /// Twenty tavern rows at 144 to 163. tavern_n is this[143 + n], so tavern_20 is 163.
        /// </summary>
        public COPY tavern_1 {
            get {
                return _rows[144];
            }
        }
        public COPY tavern_2 {
            get {
                return _rows[145];
            }
        }
        public COPY tavern_3 {
            get {
                return _rows[146];
            }
        }
        public COPY tavern_4 {
            get {
                return _rows[147];
            }
        }
        public COPY tavern_5 {
            get {
                return _rows[148];
            }
        }
        public COPY tavern_6 {
            get {
                return _rows[149];
            }
        }
        public COPY tavern_7 {
            get {
                return _rows[150];
            }
        }
        public COPY tavern_8 {
            get {
                return _rows[151];
            }
        }
        public COPY tavern_9 {
            get {
                return _rows[152];
            }
        }
        public COPY tavern_10 {
            get {
                return _rows[153];
            }
        }
        public COPY tavern_11 {
            get {
                return _rows[154];
            }
        }
        public COPY tavern_12 {
            get {
                return _rows[155];
            }
        }
        public COPY tavern_13 {
            get {
                return _rows[156];
            }
        }
        public COPY tavern_14 {
            get {
                return _rows[157];
            }
        }
        public COPY tavern_15 {
            get {
                return _rows[158];
            }
        }
        public COPY tavern_16 {
            get {
                return _rows[159];
            }
        }
        public COPY tavern_17 {
            get {
                return _rows[160];
            }
        }
        public COPY tavern_18 {
            get {
                return _rows[161];
            }
        }
        public COPY tavern_19 {
            get {
                return _rows[162];
            }
        }
        public COPY tavern_20 {
            get {
                return _rows[163];
            }
        }
        /// <summary>
        /// Error rows run from 164 to 166. error_nointernet and error_noshop hold the same texts as
        /// two separate objects.
        /// </summary>
        public COPY error_novideo {
            get {
                return _rows[164];
            }
        }
        public COPY error_nointernet {
            get {
                return _rows[165];
            }
        }
        public COPY error_noshop {
            get {
                return _rows[166];
            }
        }
        public COPY weapon_unlocked_title {
            get {
                return _rows[167];
            }
        }
        public COPY button_refill {
            get {
                return _rows[168];
            }
        }
        public COPY tap_to_continue {
            get {
                return _rows[169];
            }
        }
        public COPY critical_hit {
            get {
                return _rows[170];
            }
        }
        /// <summary>
        /// Network and store rows run from 171 to 174. no_network_message, no_store_header and
        /// no_store_message share the same en text, each in its own row.
        /// </summary>
        public COPY no_network_header {
            get {
                return _rows[171];
            }
        }
        public COPY no_network_message {
            get {
                return _rows[172];
            }
        }
        public COPY no_store_header {
            get {
                return _rows[173];
            }
        }
        public COPY no_store_message {
            get {
                return _rows[174];
            }
        }
        public COPY end_of_game_screen {
            get {
                return _rows[175];
            }
        }
        /// <summary>
        /// Purchase-result rows at 176 to 181: three headers in the order purchased, deferred,
        /// failed, then three messages in the same order. Each message's index is its header's
        /// index plus 3; for example, the purchased header at 176 pairs with the message at 179.
        /// </summary>
        public COPY iap_result_purchased_header {
            get {
                return _rows[176];
            }
        }
        public COPY iap_result_deferred_header {
            get {
                return _rows[177];
            }
        }
        public COPY iap_result_failed_header {
            get {
                return _rows[178];
            }
        }
        public COPY iap_result_purchased {
            get {
                return _rows[179];
            }
        }
        public COPY iap_result_deferred {
            get {
                return _rows[180];
            }
        }
        public COPY iap_result_failed {
            get {
                return _rows[181];
            }
        }
        /// <summary>
        /// Notification rows run from 182 to 191.
        /// </summary>
        public COPY notify_first_request {
            get {
                return _rows[182];
            }
        }
        public COPY notify_next {
            get {
                return _rows[183];
            }
        }
        public COPY notify_yes {
            get {
                return _rows[184];
            }
        }
        /// <summary>
        /// Index 185. Its en text is "No " with a trailing space, stored as written.
        /// </summary>
        public COPY notify_no {
            get {
                return _rows[185];
            }
        }
        /// <summary>
        /// notify_message at 186 is followed by notify_message1 to notify_message5 at 187 to 191,
        /// so notify_messageN is this[186 + N]. In the zh_TW column all six rows hold the same
        /// text.
        /// </summary>
        public COPY notify_message {
            get {
                return _rows[186];
            }
        }
        public COPY notify_message1 {
            get {
                return _rows[187];
            }
        }
        public COPY notify_message2 {
            get {
                return _rows[188];
            }
        }
        public COPY notify_message3 {
            get {
                return _rows[189];
            }
        }
        public COPY notify_message4 {
            get {
                return _rows[190];
            }
        }
        public COPY notify_message5 {
            get {
                return _rows[191];
            }
        }
        /// <summary>
        /// Rows 192 to 194. The ja text of mystery_gift_offline_claim starts with \n, so that value
        /// begins with a newline character.
        /// </summary>
        public COPY mystery_gift_offline {
            get {
                return _rows[192];
            }
        }
        public COPY mystery_gift_offline_claim {
            get {
                return _rows[193];
            }
        }
        public COPY mystery_gift_offline_internet {
            get {
                return _rows[194];
            }
        }
        /// <summary>
        /// Index 195. These later options rows sit far from the 11 to 31 block, so a range over
        /// that block misses restart and the three achievement rows.
        /// </summary>
        public COPY options_button_restart {
            get {
                return _rows[195];
            }
        }
        public COPY options_button_achievements {
            get {
                return _rows[196];
            }
        }
        public COPY options_button_logout_achieve {
            get {
                return _rows[197];
            }
        }
        /// <summary>
        /// Index 198 is the last row and equals Length - 1. A row appended to the array gets index
        /// 199 and needs its own property returning _rows[199].
        /// </summary>
        public COPY options_button_login_achieve {
            get {
                return _rows[198];
            }
        }
        /// <summary>
        /// Walks a sheet's rows by index, starting before the first one. Because it is nested, it
        /// reads the private _rows of the sheet it was given directly, so an element replaced
        /// through ToArray during a walk is seen at that position.
        /// </summary>
        class SheetEnumerator : System.Collections.IEnumerator {
            /// <summary>
            /// Stores only the sheet reference. The position comes from idx's initializer of -1, so
            /// a new enumerator needs a call to MoveNext before Current can be read.
            /// </summary>
            public SheetEnumerator( SheetCOPY t ) {
                this.t = t;
            }
            /// <summary>
            /// Advances only while a next row exists. With 199 rows, idx goes from -1 to 198 over
            /// 199 calls that return true; the 200th call returns false and leaves idx at 198.
            /// Later calls keep returning false until Reset.
            /// </summary>
            public bool MoveNext() {
                // Checking against Length - 1 before incrementing keeps idx from passing the last
                // index. For an empty array the bound is -1, so the first call returns false
                // straight away.
                if(idx < t._rows.Length - 1) {
                    idx++;
                    return true;
                } else {
                    return false;
                }
            }
            /// <summary>
            /// Puts the enumerator back in its start state, so the next MoveNext lands on row 0
            /// again.
            /// </summary>
            public void Reset() {
                idx = -1;
            }
            /// <summary>
            /// Has no bounds check of its own. Before the first MoveNext, or after Reset, idx is -1
            /// and the array access throws IndexOutOfRangeException. Once MoveNext has returned
            /// false, idx stays at 198, so this still returns the last row.
            /// </summary>
            public object Current {
                get {
                    return t._rows[idx];
                }
            }
            /// <summary>
            /// The sheet being walked, held by reference, so the rows read come from that sheet's
            /// own array.
            /// </summary>
            private SheetCOPY t;
            /// <summary>
            /// Position in _rows: -1 means before the first row, and MoveNext never moves it past
            /// Length - 1.
            /// </summary>
            private int idx = -1;
        }
    }
}
