/* Stand-in for the native help plugin (HelpManager's and StartupManager's DllImport "BBBGP"): says which help page was asked for. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

int BGInitializeHelp(void) { return 0; }

int LoadHelpPage(const char *name)
{
	printf("help page: %s\n", name ? name : "");
	fflush(stdout);
	return 0;
}

/* the caller frees a returned string, so it gets its own copy */
const char *BGInitializeMenu(void) { return strdup(""); }
