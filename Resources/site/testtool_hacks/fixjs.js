// The help site's script for the method help window: showInfo(anchor, noDocumentation) shows the method's
// section of the page (the element whose id is its anchor), or the text saying that it has none.
function showInfo(anchor, noDocumentation) {
    var section = document.getElementById(anchor);
    var note = document.getElementById('no-documentation');
    if (section) {
        note.hidden = true;
        location.hash = anchor;
        section.scrollIntoView();
    } else {
        note.textContent = noDocumentation;
        note.hidden = false;
        window.scrollTo(0, 0);
    }
}
