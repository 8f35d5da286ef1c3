// json2.js, as the JSX plug-in's init script includes it: it defines JSON where the engine has none.
// This engine (ExtendScript's stand-in) has JSON built in, so there is nothing to define.
