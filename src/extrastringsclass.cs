/*
 * Builds JavaScript source in C# strings and runs it in the hosting page through
 * Application.ExternalEval. The two preroll methods put a callback on window that passes a page
 * element and the escaped banner, url and app id to its argument, then insert an async script tag.
 * For WebGL, newtab_webgl stores a url and makes a canvas click open it. For the web player,
 * DomInjection defines OpenInNewTab, so it must run before newtab_webplayer.
 */
using UnityEngine;


namespace extrastrings
{
	public static class extrastringsclass{
		/// <summary>
		/// This prefix and webplayer open a function wrapper without closing it. ads_js ends with
		/// the matching close, so exactly one prefix must come before ads_js.
		/// </summary>
		private static string webgl = 
			"(function(w){ var domElt = document.getElementById(\"canvas\");";
		private static string webplayer = 
			"(function(w){ var domElt = document.getElementById(\"unityPlayer\");";
		private static string ads_js = @"var idnet = document.createElement('script');
					var s = document.getElementsByTagName('script')[0];
					var cdn = document.location.protocol === 'http:' ? 'http://cdn.id.net' : 'https://scdn.id.net';
					
					idnet.type = 'text/javascript';
					idnet.async = true;
					idnet.src = cdn + '/preloader/interstitial.js';
					s.parentNode.insertBefore(idnet, s);
				})(window);";
				
		/// <summary>
		/// OpenInNewTab HTML-escapes the message and shows a confirm dialog 50 ms later. The url
		/// opens in a new tab only when the user confirms.
		/// </summary>
		private static string dom_injector_webplayer = @"function myFunction() { 
			//loaded
		}
		function loadjscssfile(filename, filetype){
			if (filetype==""js""){ 
				var fileref=document.createElement('script');
				fileref.setAttribute(""type"",""text/javascript"");
				fileref.setAttribute(""src"", filename);
			}
			else if (filetype==""css""){
				var fileref=document.createElement(""link"");
				fileref.setAttribute(""rel"", ""stylesheet"");
				fileref.setAttribute(""type"", ""text/css"");
				fileref.setAttribute(""href"", filename);
				
				//first.onload = myFunction(); 
				
			}
			if (typeof fileref!=""undefined""){
				document.getElementsByTagName(""head"")[0].appendChild(fileref);
			}
			
			document.head.appendChild(fileref);
		}
		loadjscssfile(""https://media.example/studio/alertify.js/src/alertify.js"", ""js""); 
        loadjscssfile(""https://media.example/studio/alertify.js/themes/alertify.core.css"", ""css"");
        loadjscssfile(""https://media.example/studio/alertify.js/themes/alertify.default.css"", ""css"");
		console.log('id.net sdk');
		function OpenInNewTab(customMessage,url)
		{
				setTimeout(function(){
					var messageText=String(customMessage).replace(/&/g,'&amp;').replace(/</g,'&lt;').replace(/>/g,'&gt;').replace(/""/g,'&quot;').replace(/'/g,'&#39;');
					var CustomMessage='Checkout ' +messageText.fontcolor(""blue"") + ' id.net profile in a new tab' ;
					var Url=url;
					alertify.confirm(CustomMessage, function (e) {
					    if (e) {
					        window.open(Url, '_blank');
					    } else {
					       //Cancel
					    }
					});
				}, 50)
		}";

		/// <summary>
		/// Declares profilelink and lastval as page variables and resets lastval to 0 each time it
		/// is evaluated.
		/// </summary>
		private static string dom_injector_webgl_1 = @"var link = document.getElementById('canvas');"
			+
			"\n                         \t\t\t\t\tvar profilelink;\n\t\t\t\t\t\t\t\t\t\t\tvar lastval=0;\n\t\t\t\t\t\t\t\t\t\t\tconsole.log('id.net');";

		/// <summary>
		/// A click calls OpenInNewTab with val 0. A window opens only if a prior call with val 1
		/// set lastval to 1, and lastval then resets, so each stored url opens once.
		/// </summary>
		private static string dom_injector_webgl_2 = 
			
			"link.onclick=function () {OpenInNewTab (0,'https://www.id.net')};\n\t\t\t\t" +
			@"
				function OpenInNewTab(val,url) 
				{
					if(val==0 && lastval==1)
					{
						window.open(profilelink, '_blank');
						lastval=0;
					}
					if(val==1)
					{
						 lastval=1;
						 profilelink=url;
					}
				}";
		
		/// <summary>
		/// Escapes backslashes first so the backslashes added afterwards are not doubled. For
		/// example, it's becomes it\'s, and null becomes an empty string.
		/// </summary>
		private static string EscapeJs(string value)
		{
			if (value == null)
				return string.Empty;
			return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
		}
		
        public static void extra_strings_webgl(string banner, string url, string AppId)
        {

            Application.ExternalEval(
				webgl
                + @"
                    w.idnetPrerollCallback = function(callback){
						callback(domElt, '" + EscapeJs(banner) + "', '" + EscapeJs(url) + "', '" + EscapeJs(AppId) + @"');
					};" +
					ads_js);
        }
		public static void extra_strings_webplayer(string banner, string url, string AppId)
        {

            Application.ExternalEval(
				webplayer
                + @"
                    w.idnetPrerollCallback = function(callback){
						callback(domElt, '" + EscapeJs(banner) + "', '" + EscapeJs(url) + "', '" + EscapeJs(AppId) + @"');
					};" +
					ads_js);
        }
		
		/// <summary>
		/// The val 1 call stores the url before the click handler is attached.
		/// </summary>
		public static void newtab_webgl(string url) {
			
				Application.ExternalEval(
					dom_injector_webgl_1
					+ "OpenInNewTab (1,'"+ EscapeJs(url) +"');"+
						dom_injector_webgl_2);
		}
		
		public static void DomInjection() {
			
				Application.ExternalEval(
					dom_injector_webplayer);
			
		}
		
		/// <summary>
		/// Works only after DomInjection has defined OpenInNewTab in the page.
		/// </summary>
		public static void newtab_webplayer(string customMessage,string url) {
			
				Application.ExternalEval(
					"OpenInNewTab ('" +EscapeJs(customMessage)+"','"+EscapeJs(url)+ "');");
		}
		
    }
}
